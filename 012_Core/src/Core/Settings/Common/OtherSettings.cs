/*
 * Serializable set of assorted terminal flags and one subject code, with no validation at all.
 */
using System;

namespace Core.Settings.Common
{
    [Serializable]
    public class OtherSettings : IAutoValidate
    {
        public bool ShowCommission { get; set; }

        public bool SoundsOn { get; set; }

        public bool OffReboot { get; set; }

        public bool ShortFiscalServerCheck { get; set; }

        public bool HideDisabledProviders { get; set; }

        public bool IncreasedInputButtons { get; set; }

        public bool AllowHardwareInfo { get; set; }

        public bool NotPrintChecks { get; set; }

        public bool UseQiwiProcessing { get; set; }

        /// <summary>
        /// Код субъекта, чьих провайдеров показывает группа коммунальных платежей; пусто — субъект терминала
        /// </summary>
        public string AddProviderToSubject { get; set; }

        /// <summary>
        /// Always true: any mix of flags and any AddProviderToSubject value, null included, is
        /// accepted.
        /// </summary>
        public bool IsValid
        {
            get { return true; }
        }
    }
}
