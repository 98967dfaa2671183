/*
 * Edits Citizen PPU printer settings. The constructor accepts only a CitizenPPUSettings, sets the
 * control ranges and fills the controls from it. It keeps the printable-area limit equal to the
 * paper value minus the left margin whenever either of them changes. Unlike the other printer
 * windows, it has no partial-cut option, so neither DrawSettings nor GetSettings touches one.
 * Apply stores a newly built object through the PrinterSettings serializer, and Exit closes the
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using Configurator.Structs;
using Core.Store;
using Helpers;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using hardware.Common.Printers.Settings.Concrete.Types;

namespace Configurator.Settings.Printer
{
	public partial class CitizenPPU700Settings
	{
		private CitizenPPUSettings Settings { get; set; }

		public CitizenPPU700Settings(PrinterSettings settings)
		{
			InitializeComponent();
			// A mismatched subtype or null becomes null here and then raises an ArgumentException.
			Settings = settings as CitizenPPUSettings;
			if (Settings == null)
				throw new System.ArgumentException("CitizenPPUSettings wrong argument!");

			wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
			wizzardBottom.OnButtonClick += wizzardBottom_OnButtonClick;

			LeftMargin.SetRange(0, 30);
			// Sets the initial bound from the stored values, before DrawSettings has filled the
			// controls.
			PrintArea.SetRange(0, (int)Settings.PaperSize - Settings.LeftMargin);
			EmptyLines.SetRange(0, 15);

			// Both handlers are attached before DrawSettings runs, so filling the controls can
			// already trigger the range recalculation.
			PaperSize.SelectionChanged += PaperSize_SelectionChanged;
			LeftMargin.OnChangeValue += LeftMargin_OnChangeValue;

			DrawSettings();
		}

		private void LeftMargin_OnChangeValue()
		{
			var set = GetSettings();
			PrintArea.SetRange(0, (int)set.PaperSize - set.LeftMargin);
		}

		private void SetComboBoxValue(ComboBox comboBox, object value)
		{
			foreach (var item in comboBox.Items)
			{
				if ((item as ComboBoxItem).Content.ToString() == value.ToString())
				{
					(item as ComboBoxItem).IsSelected = true;
					break;
				}
			}
		}

		private void DrawSettings()
		{
			// Finds the combo item whose content equals the enum's description text; if none
			// matches, the selection is not changed.
			SetComboBoxValue(PaperSize, EnumHelper.GetTypeDescription(Settings.PaperSize));
			SetComboBoxValue(FontSize, EnumHelper.GetTypeDescription(Settings.FontSize));
			LeftMargin.Value = Settings.LeftMargin;
			PrintArea.Value = Settings.PrintableAreaWidth;
			EmptyLines.Value = Settings.BottomEmptyLineCount;
		}

		private CitizenPPUSettings GetSettings()
		{
			var settings = new CitizenPPUSettings();
			// Index 0 maps to Width80, and any other index, including -1, maps to Width58.
			settings.PaperSize = PaperSize.SelectedIndex == 0 ? PaperSizeEnum.Width80 : PaperSizeEnum.Width58;
			settings.FontSize = FontSize.SelectedIndex == 0 ? CitizenPPUFontSize.FontA : CitizenPPUFontSize.FontB;
			settings.LeftMargin = LeftMargin.Value;
			settings.PrintableAreaWidth = PrintArea.Value;
			settings.BottomEmptyLineCount = EmptyLines.Value;
			return settings;
		}

		private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
		{
			if (obj == WizardBottomButtonType.Apply)
			{
				// The Instance is replaced with a new object built from the controls before
				// Serialize is called, so the field Settings is left untouched.
				Serializer<PrinterSettings>.Instance = GetSettings();
				Serializer<PrinterSettings>.Serialize();
				MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Information);
			}

			if (obj == WizardBottomButtonType.Exit)
				Close();
		}

		/// <summary>
		/// Recomputes the printable-area limit from the newly selected paper size and the current
		/// margin.
		/// </summary>
		private void PaperSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var set = GetSettings();
			PrintArea.SetRange(0, (int)set.PaperSize - set.LeftMargin);
		}
	}
}
