/*
 * Serializable SMS alert settings: recipient phone numbers and one flag per event that should send
 * a message.
 */
using System;
using System.Collections.Generic;

namespace Core.Settings.Common
{
    [Serializable]
    public class SMSSettings : IAutoValidate
    {
        public List<String> PhoneNumbers { get; set; }

        public bool FatalStatusExist { get; set; }

        public bool FatalStatusDisappear { get; set; }

        public bool BillValidatorErrorExist { get; set; }

        public bool BillValidatorErrorDisappear { get; set; }

        public bool PrinterErrorExist { get; set; }

        public bool PrinterErrorDisappear { get; set; }

        public bool NetworkLost { get; set; }

        public bool NetworkRestored { get; set; }

        /// <summary>
        /// Always true. Whether alerts are actually usable is decided by IsOn instead.
        /// </summary>
        public bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// True only when at least one number is listed and at least one of the eight event flags
        /// is set. For example, three numbers with every flag false give false, and so do flags
        /// with a null list.
        /// </summary>
        public bool IsOn
        {
            get
            {
                if (PhoneNumbers == null || PhoneNumbers.Count == 0)
                    return false;

                if (!FatalStatusExist &&
                    !FatalStatusDisappear &&
                    !BillValidatorErrorExist &&
                    !BillValidatorErrorDisappear &&
                    !PrinterErrorExist &&
                    !PrinterErrorDisappear &&
                    !NetworkLost &&
                    !NetworkRestored)
                    return false;

                return true;
            }
        }
    }
}
