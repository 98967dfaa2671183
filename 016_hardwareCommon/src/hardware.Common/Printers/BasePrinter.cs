/*
 * Holds the serial-port plumbing shared by printer drivers. Derived classes supply the model,
 * status, init and print logic through the abstract members, and the public Initialize and
 * PrintReceipt* methods forward to them. CreateOpenedPort opens and configures the port that
 * WritePort, ReadPort and PrintBarCode then use; Dispose or CloseSerialPort close it and clear the
 * field. Text bytes go through ConvertString, which remaps Encoding.Default output in the
 * 0xC0–0xFF range. Optional features such as cutting, retract and partial printing throw by
 * default until a driver overrides them.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers.Fonts;
using hardware.Common.Printers.Formatting;
using hardware.Common.Printers.Settings;
using Helpers;
using hardware.Common.QRCode;

namespace hardware.Common.Printers
{
    /// <summary>
    /// Базовый класс принтера
    /// </summary>
	public abstract class BasePrinter : IDisposable
	{
	    /// <summary>
		/// Получение типа принтера
		/// </summary>
	    public abstract PrinterModel PrinterType { get; }

		/// <summary>
		/// Set by CreateOpenedPort and reset to null by Dispose or CloseSerialPort. WritePort and
		/// DiscardPortBuffer do not check it, so they need an opened port first.
		/// </summary>
		protected SerialPort serialPort;

		/// <summary>
		/// Once true, later Dispose calls return at once, so the port is closed at most once
		/// through this path.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// Milliseconds copied into ReadTimeout only inside CreateOpenedPort, so changing it later
		/// does not affect a port that is already open.
		/// </summary>
		protected int timeoutRead = 500;

		protected int timeoutWrite = 3500;

		/// <summary>
		/// The largest number of bytes a single ReadPort call returns; any further bytes of a
		/// longer reply stay in the port for the next read.
		/// </summary>
		private readonly int readBufferSize = 1024;

		protected int charPitch = 12;

		protected PortSettings.PortSettings _portSettings;

        protected PrinterSettings _printerSettings;

		protected int maxLineLength;

		/// <summary>
		/// Backs SupportBarCodePrint; drivers that can print barcodes set it to true.
		/// </summary>
		protected bool supportBarCode = false;

        /// <summary>
        /// Получение статуса устройства
        /// </summary>
        /// <returns></returns>
        public abstract PrinterStateEnum GetStatus();

        #region Implementation

        /// <summary>
        /// Печать служебного сообщения
        /// </summary>
        /// <param name="receipt">Строка с сообщением</param>
        protected abstract PrinterStateEnum PrintConcrete(string receipt);

        /// <summary>
        /// Печать фрагментов
        /// </summary>
        /// <param name="fragments">Перечень фрагментов</param>
        /// <returns></returns>
        protected abstract PrinterStateEnum PrintReceiptByFragmentsConcrete(List<PrintFragment> fragments);

        /// <summary>
        /// Инициализация принтера
        /// </summary>
        /// <param name="settings">Параметры синтезатора</param>
        protected abstract PrinterStateEnum InitConcrete(PrinterSettings settings);

		#endregion

		#region Dispose

		// Public implementation of Dispose pattern callable by consumers.
		public void Dispose()
		{
			// Passing true makes the managed branch run, which closes the port.
			Dispose(true);
		}

		// Protected implementation of Dispose pattern.
		protected virtual void Dispose(bool disposing)
		{
			if (disposed)
				return;

			// With false only the flag is set and the port is left untouched.
			if (disposing)
			{
				// Dispose managed state (managed objects).

				if (serialPort != null)
				{
					// Close is used for an open port and Dispose for a closed one; in both cases
					// the SerialPort object is released.
					if (serialPort.IsOpen)
						serialPort.Close();
					else
						serialPort.Dispose();

					serialPort = null;

					// Waits half a second after releasing the port before returning.
					Thread.Sleep(500);
				}
			}

			disposed = true;

			// Dispose(true) already released the port, so the finalizer is not needed.
			GC.SuppressFinalize(this);
		}

		#endregion

		#region Encoding

		/// <summary>
		/// Remaps single bytes, keeping everything below 0xC0. For example 0xC0 becomes 0x80, 0xE5
		/// becomes 0xA5 and 0xF3 becomes 0xE3. The three ranges do not overlap, so the order of the
		/// checks does not change the result.
		/// </summary>
		protected static byte ConvertByte(byte original)
		{
			// русские + е
			// http://www.codetable.net/group/0400-04ff
			// Шрифт CP866

			// Если начинается с буквы С (Cyrillics), с кодом от 0xE0 до 0xEF
			if ( original >= 0xE0 && original <= 0xEF )
				return (byte)(original - 0x40);

			// Если начинается с буквы D (Cyrillics), с кодом от 0xF0 до 0xFF
			if ( original >= 0xF0 && original <= 0xFF )
				return (byte)(original - 0x10);

			// Прописные с 0xC0 до 0xDF
			if ( original >= 0xC0 && original <= 0xDF )
				return (byte)(original - 0x40);

			return original;
		}

		/// <summary>
		/// Encodes with Encoding.Default, then rewrites every byte in place through ConvertByte.
		/// The same array is returned, so an empty string gives an empty array.
		/// </summary>
		protected virtual byte[] ConvertString(string original)
		{
			byte[] s = Encoding.Default.GetBytes(original);

			for ( int i = 0; i < s.Length; i++ )
				s[i] = ConvertByte(s[i]);

			return s;
		}

		#endregion

		#region SerialPort

		public string SoftVersion { get { return softVersion; } }

		/// <summary>
		/// Empty until a derived class fills it; SoftVersion exposes it read-only.
		/// </summary>
		protected string softVersion = string.Empty;

		/// <summary>
		/// Writes the whole array in one call; a failure or WriteTimeout exception reaches the
		/// caller.
		/// </summary>
		protected void WritePort(byte[] data)
		{
			serialPort.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Returns an array trimmed to the bytes actually read. Any exception, including a read
		/// timeout after timeoutRead milliseconds or a null port, is swallowed and gives an empty
		/// array, so callers cannot tell "no reply" from "error".
		/// </summary>
		protected byte[] ReadPort()
		{
			try
			{
				var readBuffer = new byte[readBufferSize];

				int count = serialPort.Read(readBuffer, 0, readBuffer.Length);
				var buffer = new byte[count];

				Array.Copy(readBuffer, buffer, count);

				return buffer;

			}
			catch
			{ }

			return new byte[0];
		}

		/// <summary>
		/// Timeouts must be set before Open, and _portSettings is stored first so drivers can reuse
		/// the parameters. An exception from Open reaches the caller with serialPort already
		/// assigned.
		/// </summary>
		protected virtual void CreateOpenedPort(string portName, PortSettings.PortSettings parameters)
		{
			_portSettings = parameters;
            // Создаем объект для работы с последовательным портом
            serialPort = new SerialPort(portName);

            // Устанавливаем параметры порта
            PortSettingsSetter.SetPortSettings(serialPort, parameters);

			serialPort.ReadTimeout = timeoutRead;

			serialPort.WriteTimeout = timeoutWrite;

            // Открываем порт
            serialPort.Open();

			// Pauses after opening, then drops anything already buffered in either direction, so
			// the first ReadPort sees only replies to commands sent after this point.
			Thread.Sleep(250);

			serialPort.DiscardInBuffer();

			serialPort.DiscardOutBuffer();
		}

		protected virtual void DiscardPortBuffer()
		{
			serialPort.DiscardInBuffer();

			serialPort.DiscardOutBuffer();
		}

		#endregion

		#region Other methods

		/// <summary>
		/// Same release sequence as Dispose, but it does not set the disposed flag and swallows
		/// every exception. If something throws before the null assignment, the field keeps the old
		/// object.
		/// </summary>
		protected void CloseSerialPort()
		{
			try
			{
				if ( serialPort != null )
				{
				    // Reading PortName forces an exception here, before any Close or Dispose call,
				    // when the port object is already unusable.
				    string s = serialPort.PortName; // проверка на остуствие при открытом порте.

					if ( serialPort.IsOpen )
						serialPort.Close();
					else
						serialPort.Dispose();

					serialPort = null;

					Thread.Sleep(500);
				}
			}
			catch 
            {}
		}

		/// <summary>
		/// Always throws. The message carries PrinterName so the log shows which driver rejected
		/// the settings type.
		/// </summary>
		protected void ThrowException()
		{
			throw new InvalidCastException(
				string.Format("Указан неверный тип настроек для принтера {0}",
				PrinterName));
		}

		/// <summary>
		/// Default for drivers without this feature; calling it on such a driver always throws, so
		/// callers must only use it on drivers that override it.
		/// </summary>
		protected virtual void PrintBoltPart(string value)
		{
			throw new Exception(string.Format("Драйвер принтера '{0}' не поддерживает функцию частичной печати жирного текста (PrintBoltPart)", PrinterName));
		}

		protected virtual void PrintPart(string value)
		{
			throw new Exception(string.Format("Драйвер принтера '{0}' не поддерживает функцию частичной печати текста (PrintPart)", PrinterName));
		}

        public virtual void CutPaper()
        {
            throw new Exception(string.Format("Драйвер принтера '{0}' не поддерживает функцию обрезки (CutPaper)", PrinterName));
        }

        public virtual void Retract()
        {
            throw new Exception(string.Format("Драйвер принтера '{0}' не поддерживает функцию Retract", PrinterName));
        }

        public virtual void Reject()
        {
            throw new Exception(string.Format("Драйвер принтера '{0}' не поддерживает функцию Reject", PrinterName));
        }

	    /// <summary>
	    /// The two-argument PrintReceiptByFragments reaches this, so it throws
	    /// NotImplementedException unless a driver overrides it.
	    /// </summary>
	    protected virtual PrinterStateEnum PrintReceipt54_QRCodeConcrete(List<PrintFragment> fragments, IQrData qrCode)
	    {
	        throw new NotImplementedException("Not implemented method");
	    }

		#endregion

		#region Public members
        /// <summary>
        /// Признак поддержки печати QR-кода
        /// </summary>
        public virtual bool SupportQRCodePrint { get { return false; } }
        /// <summary>
        /// Признак поддержки печати штрих-кода
        /// </summary>
        public virtual bool SupportBarCodePrint { get { return supportBarCode; } }

		/// <summary>
		/// Наименование типа принтера
		/// </summary>
		public string PrinterName => PrinterType.GetTypeDescription();

		/// <summary>
		/// Инициализация принтера
		/// </summary>
		/// <param name="parameters">Параметры принтера</param>
		public PrinterStateEnum Initialize(PrinterSettings settings)
		{
		    // Stored before InitConcrete runs, so the concrete init and later print calls can read
		    // _printerSettings.
		    _printerSettings = settings;
		    return InitConcrete(settings);
		}

		/// <summary>
		/// Печать служебного сообщения
		/// </summary>
		/// <param name="receipt">Строка с сообщением</param>
		public PrinterStateEnum PrintReceipt(string receipt)
		{
		    return PrintConcrete(receipt);
		}

		/// <summary>
		/// Печать фрагментов
		/// </summary>
		/// <param name="fragments">Перечень фрагментов</param>
		/// <returns></returns>
		public PrinterStateEnum PrintReceiptByFragments(List<PrintFragment> fragments)
		{
		    return PrintReceiptByFragmentsConcrete(fragments);
		}

        /// <summary>
        /// Unlike the one-argument overload, this goes to the QR-code hook, not
        /// PrintReceiptByFragmentsConcrete.
        /// </summary>
        public PrinterStateEnum PrintReceiptByFragments(List<PrintFragment> fragments, IQrData qrCode)
        {
            return PrintReceipt54_QRCodeConcrete(fragments, qrCode);
        }

		#endregion

        #region BC_Common
        /// <summary>
        /// Builds the print command for EAN13 or CODE128 only. When a command was built, it writes
        /// the justify, height, offset and width commands and then the barcode, in that order. Any
        /// other type writes nothing.
        /// </summary>
        protected void PrintBarCode(string text, BarcodeTypeEnum bc_type, PrintJustify align)
        {
            var justifycommand = new byte[] { 0x1D, 0x66, 0x01 }; //Center
            var barheightcommand = new byte[] { 0x1D, 0x68, 0x50 };
            var barwidthcommand = new byte[] { 0x1D, 0x77, 0x02 };
            var offsetcommand = new byte[] { 0x1D, 0x48, 0x00 };
            var barcmdcommand = new byte[] {0x1d, 0x6b};
            byte[] printbccommand=null;
            // EAN13 form: the two-byte prefix, 0x02, the text bytes, then a terminating 0x00.
            if (bc_type == BarcodeTypeEnum.EAN13)
                printbccommand = barcmdcommand.
                    Concat(new byte[] {0x02}).
                    Concat(System.Text.Encoding.Default.GetBytes(text)).
                    Concat(new byte[] {0x00}).ToArray();
            if (bc_type == BarcodeTypeEnum.CODE128)
            {
                byte[] data = System.Text.Encoding.Default.GetBytes(text);
                // The length byte counts the text plus the two bytes 0x7B and 'B' that precede it.
                // For "12345" it is 7, giving 1D 6B 49 07 7B 42 followed by the five digit bytes;
                // above 253 text bytes the value wraps because of the 0xFF mask.
                byte length = (byte) ((data.Length + 2)&0xFF);
                printbccommand = barcmdcommand.
                    Concat(new byte[] {0x49, length, 0x7B, (byte) 'B'}).
                    Concat(System.Text.Encoding.Default.GetBytes(text)).
                    ToArray();
            }
            // Null here means the barcode type matched neither branch.
            if (printbccommand != null)
            {
                WritePort(justifycommand);
                WritePort(barheightcommand);
                WritePort(offsetcommand);
                WritePort(barwidthcommand);
                WritePort(printbccommand);
            }
        }
        #endregion
    }
}
