/*
 * Serializable fiscal server mode; IsValid always returns true, so any mode passes.
 */
using System;
namespace Core.Settings.Common.Fiscal
{
	[Serializable]
	public class FiscalServerSettings : IAutoValidate
	{
        public FiscalServerMode Mode { get; set; }

        public bool IsValid
        {
            get { return true; }
        }
        
	}
}
