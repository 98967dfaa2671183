/*
 * Serializable string-to-string bindings; IsValid needs the map to exist and hold at least one
 * entry, so null or empty fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Settings.Custom.Bindings
{
    [Serializable]
    public class BindingsSettings : IAutoValidate
    {
        public Dictionary<string, string> Bindings { get; set; }

        public bool IsValid
        {
            get 
            {
                if (Bindings == null || Bindings.Count < 1)
                    return false;

                return true;
            }
        }
    }
}
