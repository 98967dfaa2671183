/*
 * Serializable list of provider strings for one terminal, stored in NotAvailableProviders.dat
 * through SerializePathHelper.
 */
namespace Core.Settings.Custom
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class NotAvailableProvidersSettings : IAutoValidate
    {
        //------------------------------------------------------------------------------------------------ поля
        public long TerminalId { get; set; }

        public List<string> NotAvailableProviders { get; set; }

        //------------------------------------------------------------------------------------------------ Интерфейс IAutoValidate

        public bool IsValid
        {
            get
            {
                // An empty list passes; only a zero terminal or a null list makes the record
                // invalid.
                if ((TerminalId == 0) || (NotAvailableProviders == null))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
