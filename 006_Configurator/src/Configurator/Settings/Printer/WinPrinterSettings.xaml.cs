/*
 * Edits the settings of a printer driven through Windows in a window, including a font family and
 * a numeric font size. The constructor checks that the settings are WindowsPrinterSettings, sets
 * the control ranges and hooks the margin change. DrawSettings then lists the installed font
 * families and loads the stored values. GetSettings builds a new settings object from the
 * controls, both for recomputing the print-area maximum (paper size minus left margin) and for
 * saving on Apply through Serializer<PrinterSettings>.
 */
using System;
using System.Drawing.Text;
using System.Windows;
using System.Windows.Controls;
using Configurator.Controls;
using Configurator.Structs;
using Core.Store;
using Helpers;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;

namespace Configurator.Settings.Printer
{
	/// <summary>
	/// Interaction logic for WinPrinterSettings.xaml
	/// </summary>
	public partial class WinPrinterSettings : Window
	{
		/// <summary>
		/// Read to fill the controls, and also by GetSettings as the fallback font family name.
		/// </summary>
		private WindowsPrinterSettings Settings { get; set; }

		public WinPrinterSettings(PrinterSettings settings)
		{
			this.InitializeComponent();

			this.Settings = settings as WindowsPrinterSettings;
			if (this.Settings == null)
				throw new ArgumentException("CitizenPPUSettings wrong argument!");

			this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
			this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

			// Font size may be 7 to 12 inclusive.
			this.fntSize.SetRange(7, 12);
			this.LeftMargin.SetRange(0, 30);
			this.PrintArea.SetRange(0, (int)this.Settings.PaperSize - this.Settings.LeftMargin);
			this.EmptyLines.SetRange(0, 15);

			// Only the margin handler re-limits PrintArea here; no paper-size handler is attached.
			this.LeftMargin.OnChangeValue += this.LeftMargin_OnChangeValue;

			this.DrawSettings();
		}

		private void LeftMargin_OnChangeValue()
		{
			var settings = this.GetSettings();
			this.PrintArea.SetRange(0, (int)settings.PaperSize - settings.LeftMargin);
		}

		private void SetComboBoxValue(ComboBox comboBox, object value)
		{
			foreach (ComboBoxItem item in comboBox.Items)
			{
				if (item.Content.ToString() == value.ToString())
				{
					item.IsSelected = true;
					break;
				}
			}
		}

		/// <summary>
		/// Adds every installed family name to FamilyName and selects the one equal to currentFont.
		/// If none matches, nothing is selected. Each call appends again, so it runs once from
		/// DrawSettings.
		/// </summary>
		private void SetSystemFonts(string currentFont)
		{
			var installedFontCollection = new InstalledFontCollection();
			var fontFamilies = installedFontCollection.Families;

			var idx = -1;
		    foreach (var font in fontFamilies)
		    {
		        idx = this.FamilyName.Items.Add(font.Name);
		        if (currentFont == font.Name)
		            this.FamilyName.SelectedIndex = idx;
		    }
		}

		private void DrawSettings()
		{
			this.SetSystemFonts(this.Settings.FamilyName);
			this.SetComboBoxValue(this.PaperSize, EnumHelper.GetTypeDescription(this.Settings.PaperSize));
			// The stored float size is truncated for the integer control; for example, 10.5 is
			// shown as 10 and saved back as 10.
			var value = (int)this.Settings.FontSize;
			this.fntSize.Value = value;
			this.LeftMargin.Value = this.Settings.LeftMargin;
			this.PrintArea.Value = this.Settings.PrintableAreaWidth;
			this.EmptyLines.Value = this.Settings.BottomEmptyLineCount;
		}

		private WindowsPrinterSettings GetSettings()
		{
			var settings = new WindowsPrinterSettings();
			settings.PaperSize = (this.PaperSize.SelectedIndex == 0) ? PaperSizeEnum.Width80 : PaperSizeEnum.Width58;
			// The items are the name strings added by SetSystemFonts; with no selection, the
			// stored family name is kept.
			settings.FamilyName = this.FamilyName.SelectedItem != null ? this.FamilyName.SelectedItem.ToString() : this.Settings.FamilyName;
			settings.FontSize = (float)this.fntSize.Value;
			settings.LeftMargin = this.LeftMargin.Value;
			settings.PrintableAreaWidth = this.PrintArea.Value;
			settings.BottomEmptyLineCount = this.EmptyLines.Value;
			return settings;
		}

		private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
		{
			if (obj == WizardBottomButtonType.Apply)
			{
				// Replaces the shared instance with the form's values before the argument-less
				// Serialize call writes it.
				Serializer<PrinterSettings>.Instance = this.GetSettings();
				Serializer<PrinterSettings>.Serialize();
				MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
			if (obj == WizardBottomButtonType.Exit)
			{
				this.Close();
			}
		}
	}
}
