/*
 * Same shape as ChecksForNormevoSettings but with FiscalCheckPosition lists. IsValid is true only
 * with a non-zero TerminalId and a non-null Checks, so an empty dictionary still counts as valid.
 */
namespace Core.Settings.Custom
{
    using System;
    using System.Collections.Generic;
    using ClientServer;

    [Serializable]
    public class ChecksForOnlineFarmSettings : IAutoValidate
    {
        //------------------------------------------------------------------------------------------------ поля
        public long TerminalId { get; set; }

        public Dictionary<long, List<FiscalCheckPosition>> Checks { get; set; }


        //------------------------------------------------------------------------------------------------ Интерфейс IAutoValidate

        public bool IsValid
        {
            get
            {
                return (TerminalId != 0) && (Checks != null);
            }
        }
    }
}
