/*
 * Settings for a Windows printer, described by font family, size, style and margin rectangle.
 */
using System;
using System.Drawing;

namespace hardware.Common.Printers.Settings.Concrete
{
	[Serializable()]
	public class WindowsPrinterSettings : PrinterSettings
	{
		public string FamilyName { get; set; }

		public float FontSize { get; set; }

		public FontStyle FontStyle { get; set; }

		public Rectangle Margins { get; set; }
	}
}
