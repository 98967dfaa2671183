/*
 * Serializable provider list for a terminal; IsValid checks only that TerminalId is nonzero, so a
 * null or empty Providers list still passes.
 */
using System;
using System.Collections.Generic;

namespace Core.Settings.Custom.Interface
{
    [Serializable]
    public class TopProvidersModel : IAutoValidate
    {
        public int TerminalId { get; set; }

        public List<string> Providers { get; set; }

        public bool IsValid
        {
            get 
            {
                if (TerminalId == 0)
                    return false;
                
                return true;            
            }
        }
    }
}
