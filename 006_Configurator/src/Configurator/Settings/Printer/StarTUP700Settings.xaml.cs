/*
 * Edits a Star printer's settings, including partial cut, in a window. The constructor rejects any
 * settings that are not StarSettings, bounds the numeric controls and hooks events, then
 * DrawSettings loads the stored values. GetSettings always builds a new StarSettings from the
 * current controls; the paper-size and margin handlers use it to reset the print-area maximum to
 * paper size minus left margin. Apply stores that object in Serializer<PrinterSettings> and
 * serializes it, and Exit closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Configurator.Controls;
using Configurator.Structs;
using Core.Store;
using Helpers;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;
using Types = hardware.Common.Printers.Settings.Concrete.Types;

namespace Configurator.Settings.Printer
{
	/// <summary>
	/// Interaction logic for StarTUP700Settings.xaml
	/// </summary>
	public partial class StarTUP700Settings : Window
	{
		/// <summary>
		/// Read only to populate the controls; changes on the form are never copied back into it.
		/// </summary>
		private StarSettings Settings { get; set; }

		public StarTUP700Settings(PrinterSettings settings)
		{
			this.InitializeComponent();

			this.Settings = settings as StarSettings;
			if (this.Settings == null)
				throw new ArgumentException("StarSettings wrong argument!");

			this.wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
			this.wizzardBottom.OnButtonClick += this.wizzardBottom_OnButtonClick;

			this.LeftMargin.SetRange(0, 30);
			// The limit uses the stored settings here because the controls are not filled until
			// DrawSettings runs below.
			this.PrintArea.SetRange(0, (int)this.Settings.PaperSize - this.Settings.LeftMargin);
			this.EmptyLines.SetRange(0, 15);

			// Subscribing before DrawSettings means the stored paper-size selection already
			// narrows the PrintArea range before PrintArea.Value is assigned.
			this.PaperSize.SelectionChanged += this.PaperSize_SelectionChanged;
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
				// Compares the item's text with the description string; the first equal item is
				// selected, and with no match the selection stays unchanged.
				if (item.Content.ToString() == value.ToString())
				{
					item.IsSelected = true;
					break;
				}
			}
		}

		private void DrawSettings()
		{
			this.SetComboBoxValue(this.PaperSize, EnumHelper.GetTypeDescription(this.Settings.PaperSize));
			this.SetComboBoxValue(this.FontSize, EnumHelper.GetTypeDescription(this.Settings.FontSize));
			this.LeftMargin.Value = this.Settings.LeftMargin;
			this.PrintArea.Value = this.Settings.PrintableAreaWidth;
			this.EmptyLines.Value = this.Settings.BottomEmptyLineCount;

			this.PartialCut.IsChecked = this.Settings.PartialCut;
		}

		private StarSettings GetSettings()
		{
			// Only the properties assigned below are taken from the form; any other property keeps
			// whatever the constructor gives it.
			var settings = new StarSettings();
			settings.PaperSize = (this.PaperSize.SelectedIndex == 0) ? PaperSizeEnum.Width80 : PaperSizeEnum.Width58;
			// Here index 0 maps to FontB and any other index to FontA, so the order of the
			// FontSize list must agree.
			settings.FontSize = this.FontSize.SelectedIndex == 0 ? Types.StarFontSize.FontB : Types.StarFontSize.FontA;
			settings.LeftMargin = this.LeftMargin.Value;
			settings.PrintableAreaWidth = this.PrintArea.Value;
			settings.BottomEmptyLineCount = this.EmptyLines.Value;
			// IsChecked.Value throws if the checkbox reports null, as a three-state checkbox can.
			settings.PartialCut = this.PartialCut.IsChecked.Value;
			return settings;
		}

		private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
		{
			if (obj == WizardBottomButtonType.Apply)
			{
				// Instance is set before the argument-less Serialize call that saves it.
				Serializer<PrinterSettings>.Instance = this.GetSettings();
				Serializer<PrinterSettings>.Serialize();
				MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}
			if (obj == WizardBottomButtonType.Exit)
			{
				this.Close();
			}
		}

		private void PaperSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var settings = this.GetSettings();
			this.PrintArea.SetRange(0, (int)settings.PaperSize - settings.LeftMargin);

		}
	}
}
