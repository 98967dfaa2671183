/*
 * Serializable record of fiscal check position lists, keyed by long values, for one terminal;
 * SerializePathHelper gives it its own settings file.
 */
namespace Core.Settings.Custom
{
    using System;
    using System.Collections.Generic;
    using ClientServer;

    [Serializable]
    public class ChecksForNormevoSettings : IAutoValidate
    {
        //------------------------------------------------------------------------------------------------ поля
        public long TerminalId { get; set; }

        public Dictionary<long, List<FiscalCheckPosition2>> Checks { get; set; }

        //------------------------------------------------------------------------------------------------ Интерфейс IAutoValidate

        public bool IsValid
        {
            get
            {
                // A Checks dictionary with no entries still passes; only a zero terminal or a null
                // dictionary fails.
                if ((TerminalId == 0) || (Checks == null))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
