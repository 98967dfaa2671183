/*
 * Describes how a provider's input is checked: online or offline, a strong flag and, for offline,
 * a function from input text to FuncResult. The constructor is private, so instances come only
 * from the factory methods.
 */
using System;

namespace GUIModel.Model.ProviderModel.Validation
{
    public class Validation
    {
        public ValidationType Type { get; private set; }

        public bool IsStrong { get; private set; }

        public Func<string, FuncResult> ValidateFunction { get; private set; }

        private Validation()
        {

        }

        /// <summary>
        /// False only for offline validation without a function; online validation counts as valid
        /// without one.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (Type == ValidationType.Offline && ValidateFunction == null)
                {
                    return false;
                }

                return true;
            }
        }

        public void SetValidateFunction(Func<string, FuncResult> func)
        {
            ValidateFunction = func;
        }

        public static Validation CreateOnline(bool strong)
        {
            return new Validation{Type = ValidationType.Online, IsStrong = strong};
        }

        /// <summary>
        /// Leaves the function null, so IsValid stays false until SetValidateFunction supplies one.
        /// </summary>
        public static Validation CreateOffline(bool strong)
        {
            return CreateOffline(strong, null);
        }

        public static Validation CreateOffline(bool strong, Func<string, FuncResult> func)
        {
            return new Validation { Type = ValidationType.Offline, IsStrong = strong, ValidateFunction = func};
        }
    }
}
