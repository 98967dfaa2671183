/*
 * Edits serial-port settings through a set of input fields. Assigning Model copies a PortSettings
 * into the fields, and reading Model parses the fields back into a new PortSettings. Paired
 * converters for encoding, parity and stop bits turn values into field text and that text back
 * into values. Edits in wired fields are forwarded to listeners through OnChangeValues.
 * ModelIsValid gives a quick check before Model is read.
 */
using System;

using System.IO.Ports;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using hardware.Common.PortSettings;

namespace Configurator.Controls
{
	public partial class SerialPortSettings
		: UserControl
	{
		private PortSettings _model;

		public SerialPortSettings()
		{
			InitializeComponent();

			// Fields start locked: this calls the setter below, which disables each input one by
			// one.
			IsEnabled = false;
		}

		private Encoding GetEncoding(string name)
		{
			// Code pages 866 and 1251 are looked up by number because their field text is the
			// number, not an encoding name; any other text is passed to Encoding.GetEncoding as a
			// name.
			if (name == "866")
				return Encoding.GetEncoding(866);
			if (name == "1251")
				return Encoding.GetEncoding(1251);

			return Encoding.GetEncoding(EncodingField.Text);
		}

		public PortSettings Model
		{
			get
			{
				try
				{
					// Any parse failure, such as an empty or non-numeric baud rate, is caught and
					// makes the getter return null, so callers must check for null.
					return new PortSettings
					{
						BaudRate = Int32.Parse(BaudRateField.Text),
						DataBits = Int32.Parse(DataBitsField.Text),
						DtrEnable = DtrEnabledField.IsChecked.Value,
						Encoding = GetEncoding(EncodingField.Text),
						Parity = StringToParity(ParityField.Text),
						ParityReplace = byte.Parse(ParityReplaceField.Text),
						RtsEnable = RtsEnabledField.IsChecked.Value,
						StopBits = StringToStopBits(StopBitsField.Text)
					};
				}
				catch
				{
					return null;
				}
			}
			set
			{
				// Null is ignored, and the fields keep what they showed.
				if (value != null)
				{
					_model = value;

					VisualizeModel();
				}
			}
		}

		public bool ModelIsValid
		{
			get
			{
				try
				{
					// Checks only that the baud rate is not negative and that parity-replace fits
					// a byte (0 to 255, so 300 fails); data bits and the other fields are not
					// checked here.
					if (Int32.Parse(BaudRateField.Text) < 0)
						return false;

					byte.Parse(ParityReplaceField.Text);

					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		public bool IsEnabled
		{
			set
			{
				BaudRateField.IsEnabled			= value;
				ParityReplaceField.IsEnabled	= value;
				DataBitsField.IsEnabled			= value;
				EncodingField.IsEnabled			= value;
				ParityField.IsEnabled			= value;
				StopBitsField.IsEnabled			= value;
				RtsEnabledField.IsEnabled		= value;
				DtrEnabledField.IsEnabled		= value;
			}
		}

		public event Action OnChangeValues;
		private void ChangeValues()
		{
			if (OnChangeValues != null)
				OnChangeValues();
		}

		private void VisualizeModel()
		{
			BaudRateField.Text		= _model.BaudRate.ToString();
			ParityReplaceField.Text	= _model.ParityReplace.ToString();
			DataBitsField.Text		= _model.DataBits.ToString();
			EncodingField.Text		= EncodingToString(_model.Encoding);
			ParityField.Text		= _model.Parity.ToString();
			StopBitsField.Text		= _model.StopBits.ToString();
			RtsEnabledField.IsChecked= _model.RtsEnable;
			DtrEnabledField.IsChecked= _model.DtrEnable;
		}
		/// <summary>
		/// Writes names that GetEncoding can read back; an encoding not in this list shows as an
		/// empty string.
		/// </summary>
		private string EncodingToString(Encoding enc)
		{
			if (enc.Equals(Encoding.ASCII))
				return "ASCII";
			if (enc.Equals(Encoding.UTF8))
				return "UTF-8";
			if (enc.Equals(Encoding.UTF32))
				return "UTF-32";
			if (enc.Equals(Encoding.UTF7))
				return "UTF-7";
			if (enc.Equals(Encoding.Unicode))
				return "Unicode";
			if (enc.Equals(Encoding.GetEncoding(866)))
				return "866";
			if (enc.Equals(Encoding.GetEncoding(1251)))
				return "1251";

			return string.Empty;
		}
		/// <summary>
		/// Unrecognised text, including "None", maps to Parity.None.
		/// </summary>
		private Parity StringToParity(string arg)
		{
			if (arg == "Odd")
				return Parity.Odd;
			else if (arg == "Even")
				return Parity.Even;
			else if (arg == "Mark")
				return Parity.Mark;
			else if (arg == "Space")
				return Parity.Space;
			else
				return Parity.None;
		}
		/// <summary>
		/// Unrecognised text falls back to StopBits.None.
		/// </summary>
		private StopBits StringToStopBits(string arg)
		{
			if (arg == "One")
				return StopBits.One;
			else if (arg == "Two")
				return StopBits.Two;
			else if (arg == "OnePointFive")
				return StopBits.OnePointFive;
			else
				return StopBits.None;
		}

		#region Event handlers

		private void BaudRateField_TextChanged(object sender, TextChangedEventArgs e)
		{
			ChangeValues();
		}

		private void DataBitsField_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ChangeValues();
		}

		private void RtsEnabledField_Checked(object sender, RoutedEventArgs e)
		{
			ChangeValues();
		}
		/// <summary>
		/// Unchecking reuses the checked handler, so both directions notify listeners.
		/// </summary>
		private void RtsEnabledField_Unchecked(object sender, RoutedEventArgs e){ RtsEnabledField_Checked(sender, e); }

		#endregion
	}
}
