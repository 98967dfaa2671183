/*
 * Edits the settings of one printer model in a window. The constructor casts the incoming
 * PrinterSettings to CustomVkp80Settings, sets the ranges of the numeric controls and fills every
 * control through DrawSettings. When the paper size, margin or retract timeout changes, the
 * handlers build a new settings object from the controls with GetSettings and recompute the limits
 * that depend on them. Apply replaces the shared Serializer<PrinterSettings> instance with a
 * freshly built object and writes it out. Exit closes the window.
 */
using System;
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
    /// <summary> Интерактивная логика CustomVKP80Settings.xaml </summary>
    public partial class CustomVKP80Settings : Window
    {
        /// <summary>
        /// The settings the window was opened with; only DrawSettings reads them, and saving builds
        /// a new object from the controls.
        /// </summary>
        private CustomVkp80Settings Settings { get; set; }

        /// <summary> Конструктор </summary>
        public CustomVKP80Settings(PrinterSettings settings)
        {
            InitializeComponent();
            // The as cast yields null for any other PrinterSettings subtype, so the check below
            // rejects it before any control is filled.
            Settings = settings as CustomVkp80Settings;
            if (Settings == null)
                throw new ArgumentException("CustomVKP80Settings wrong argument!");
            wizzardBottom.SetLeftButton("Закрыть", "Exit.png");
            wizzardBottom.OnButtonClick += wizzardBottom_OnButtonClick;
            LeftMargin.SetRange(0, 30);
            // The upper bound of the print area is the paper size's numeric value minus the left
            // margin, so a larger margin leaves less printable width.
            PrintArea.SetRange(0, (int)Settings.PaperSize - Settings.LeftMargin);
            EmptyLines.SetRange(0, 15);
            RetractTimeout.SetRange(0, 60);
            PaperSize.SelectionChanged += PaperSize_SelectionChanged;
            LeftMargin.OnChangeValue += LeftMargin_OnChangeValue;
            RetractTimeout.OnChangeValue += RetractTimeout_OnChangeValue;
            DrawSettings();
        }

        /// <summary>
        /// A nonzero retract timeout disables the Retract check box, and only a timeout of 0
        /// enables it; DrawSettings applies the same rule at load.
        /// </summary>
        void RetractTimeout_OnChangeValue()
        {
            var settings = GetSettings();
            Retract.IsEnabled = !(settings.RetractTimeout != 0);
        }

        void LeftMargin_OnChangeValue()
        {
            var settings = GetSettings();
            PrintArea.SetRange(0, (int)settings.PaperSize - settings.LeftMargin);
        }

        /// <summary>
        /// Selects the first item whose content text equals value.ToString(); if nothing matches,
        /// the current selection is left unchanged.
        /// </summary>
        private void SetComboBoxValue(ComboBox comboBox, object value)
        {
            foreach (ComboBoxItem i in comboBox.Items)
            {
                if (i.Content.ToString() == value.ToString())
                {
                    i.IsSelected = true;
                    return;
                }
            }
        }

        private void DrawSettings()
        {
            SetComboBoxValue(PaperSize, Settings.PaperSize.GetTypeDescription());
            SetComboBoxValue(FontSize, Settings.FontSize.GetTypeDescription());
            LeftMargin.Value = Settings.LeftMargin;
            PrintArea.Value = Settings.PrintableAreaWidth;
            EmptyLines.Value = Settings.BottomEmptyLineCount;
            RetractTimeout.Value = Settings.RetractTimeout;
            Retract.IsChecked = Settings.RetractReceipt;
            Retract.IsEnabled = Settings.RetractTimeout == 0;
            Reject.IsChecked = Settings.RejectReceipt;
        }

        /// <summary>
        /// The combo box indexes map by position: paper size 0 gives Width80 and any other index
        /// gives Width58, while font size 0 gives FontA, 1 gives FontB and anything else gives
        /// FontC. The XAML item order must therefore match these mappings.
        /// </summary>
        private CustomVkp80Settings GetSettings()
        {
            var settings = new CustomVkp80Settings
            {
                PaperSize = (PaperSize.SelectedIndex == 0 ? PaperSizeEnum.Width80 : PaperSizeEnum.Width58),
                FontSize = (FontSize.SelectedIndex == 0 ? CustomVkp80FontSize.FontA :
                            (FontSize.SelectedIndex == 1 ? CustomVkp80FontSize.FontB : CustomVkp80FontSize.FontC)),
                LeftMargin = LeftMargin.Value,
                PrintableAreaWidth = PrintArea.Value,
                BottomEmptyLineCount = EmptyLines.Value,
                RetractTimeout = RetractTimeout.Value,
                RetractReceipt = Retract.IsChecked.Value,
                RejectReceipt = Reject.IsChecked.Value,
            };
            return settings;
        }

        /// <summary> Обработка кнопок </summary>
        private void wizzardBottom_OnButtonClick(WizardBottomButtonType obj)
        {
            if (obj == WizardBottomButtonType.Apply)
            {
                // The object built from the controls replaces the shared instance before Serialize
                // writes it, and the window stays open afterwards.
                Serializer<PrinterSettings>.Instance = GetSettings();
                Serializer<PrinterSettings>.Serialize();
                MessageBox.Show("Настройки успешно сохранены!", "Сообщение", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            if (obj == WizardBottomButtonType.Exit)
                Close();
        }

        /// <summary>
        /// A different paper size changes the width base, so the print area range is recomputed
        /// exactly as when the margin changes.
        /// </summary>
        private void PaperSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var settings = GetSettings();
            PrintArea.SetRange(0, (int)settings.PaperSize - settings.LeftMargin);
        }
    }
}
