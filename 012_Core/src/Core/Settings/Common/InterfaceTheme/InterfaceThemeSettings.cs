/*
 * Serializable theme choices: a theme number, a holiday-theme flag and two NormeVo flags. IsValid
 * always returns true, so none of them is checked.
 */
using System;

namespace Core.Settings.Common.InterfaceTheme
{
    [Serializable]
    public class InterfaceThemeSettings : IAutoValidate
    {
        public int CurrentInterfaceTheme { get; set; }

        public bool UseHolidayTheme { get; set; }

        public bool NormeVoLotteryEnable { get; set; }

        public bool NormeVoIsMainPage { get; set; }

        public bool IsValid
        {
            get { return true; }
        }
    }
}
