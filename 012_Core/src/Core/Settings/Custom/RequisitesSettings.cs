/*
 * Serializable string-to-string map of requisites for one terminal, stored in Requisites.dat
 * through SerializePathHelper.
 */
namespace Core.Settings.Custom
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class RequisitesSettings : IAutoValidate
    {
        //------------------------------------------------------------------------------------------------ поля
        public long TerminalId { get; set; }

        public Dictionary<string,string> Requisites { get; set; }

        //------------------------------------------------------------------------------------------------ Интерфейс IAutoValidate

        public bool IsValid
        {
            get
            {
                // An empty dictionary passes; only a zero terminal or a null map makes the record
                // invalid.
                if ((TerminalId == 0) || (Requisites == null))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
