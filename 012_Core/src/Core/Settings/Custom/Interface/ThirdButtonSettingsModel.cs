/*
 * Serializable settings for an extra button tied to a terminal. IsValid needs a nonzero
 * TerminalId; URL buttons also need a name and at least one parameter.
 */
using System;
using System.Collections.Generic;
using Core.Settings.Custom.Interface;

namespace Core.Settings.Custom.Interface
{
    [Serializable]
    public class ThirdButtonModel : IAutoValidate
    {
        public int TerminalId { get; set; }

        public ThirdButtonType Type { get; set; }

        public string Name { get; set; }

        public List<string> Parameters { get; set; }

        public bool IsValid
        {
            get
            {
                if (TerminalId == 0)
                    return false;

                // For example, a URL button named "X" with an empty Parameters list is invalid.
                // Non-URL types pass once TerminalId is set.
                if (Type == ThirdButtonType.URL)
                {
                    if (!string.IsNullOrEmpty(Name) && Parameters !=null && Parameters.Count > 0)
                    {
                        return true;
                    }

                    return false;
                }

                return true;
            }   
        }
    }
}
