/*
 * Talks to a Terminal-FA fiscal register over a serial port and serves two interfaces: the
 * cash-register one (fiscal checks, initialization, status, shift validation) and a plain text
 * printer one. Every exchange follows the same path. GetOpenPort opens a new SerialPort, a frame
 * built by CommandGenerator is written to it, and ReadResponse returns the reply payload. In that
 * payload the first byte is the result code and, on failure, the second byte is the device error
 * code. Initialize must succeed first, because it fills DefaultTaxType, AgentMask and the
 * registration fields that Check, GetCashregisterStatus and Validate rely on. Public operations
 * serialize on the static _locker; the private helpers take no lock themselves and are called only
 * from inside one.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Cashregisters.TerminalFA.Types;
using hardware.Common.Cashregisters;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.Printers.Formatting;
using Helpers;

namespace Cashregisters.TerminalFA
{
    /// <summary>
    /// One instance per register port; the instance keeps what Initialize learned between calls,
    /// while the port itself is reopened for every operation.
    /// </summary>
    public class TerminalFADevice : ICashregister, IPrinter, IDisposable
    {
        /// <summary>
        /// In seconds; GetOpenPort multiplies it by 1000, so the SerialPort read timeout is 10000
        /// ms.
        /// </summary>
        const int READ_TIMEOUT = 10;

        /// <summary>
        /// Static, so it serializes port access across every instance in the process, not just this
        /// one; protected, so derived classes share the same lock.
        /// </summary>
        protected static object _locker = new object();

        /// <summary>
        /// Code page 866 is used for every text sent to the device (check text, printed lines) and
        /// for decoding the factory number and the device name.
        /// </summary>
        private static readonly Encoding CurrentEncoding = Encoding.GetEncoding(866);

        /// <summary>
        /// Настройки порта
        /// </summary>
        private PortSettings Settings { get; set; }
        private string PortName { get; set; }
        /// <summary>
        /// Set to true by Initialize when the life-phase or default-tax checks fail; nothing in
        /// this class sets it back, so GetCashregisterStatus and Validate keep returning
        /// NotFiscally for the life of the instance.
        /// </summary>
        private bool NotFiscally { get; set; }
        /// <summary>
        /// Доступные агентские схемы данной кассы
        /// </summary>
        public byte AgentMask { get; set; }
        /// <summary>
        /// Последняя систем. СНО
        /// </summary>
        public TaxType DefaultTaxType { get; private set; }
        /// <summary>
        /// Последний ответ устройства
        /// </summary>
        public byte[] LastResponse { get; private set; }
        /// <summary>
        /// РНМ
        /// </summary>
        public string RNM { get; private set; }
        /// <summary>
        /// ИНН
        /// </summary>
        public string INN { get; private set; }
        /// <summary>
        /// ФН
        /// </summary>
        public string FN { get; private set; }

        /// <summary>
        /// Filled by Initialize from the hardware-info reply, or set to "Unknown" when that command
        /// is answered with a first byte of 0x26.
        /// </summary>
        public string SoftVersion { get; private set; }

        /// <summary>
        /// When true, OpenCheck is sent with two extra payload bytes, both in Check and in the
        /// probe check inside Validate.
        /// </summary>
        private bool fiscalServerMode;

        /// <summary>
        /// Контруктор класса
        /// </summary>
        /// <param name="portName">Имя порта</param>
        /// <param name="portSettings">Настройки порта (скорость)</param>
        /// <param name="fiscalServerMode">Режим работы ККМ</param>
        public TerminalFADevice(string portName, PortSettings portSettings, bool fiscalServerMode = false)
        {
            // Unknown marks the instance as not yet initialized; GetCashregisterStatus and
            // Validate return InitError until Initialize replaces it.
            DefaultTaxType = TaxType.Unknown;
            Settings = portSettings;
            PortName = portName;
            this.fiscalServerMode = fiscalServerMode;
        }

        /// <summary>
        /// Пробивка чека
        /// </summary>
        /// <param name="subjects">Предметы расчета</param>
        /// <param name="text">Текст документа</param>
        /// <param name="agentMask">Агентская схема (0 - влечение из кассы)</param>
        /// <param name="taxMask">Система НО (0 - из кассы)</param>
        public void Check(List<CalculationSubject> subjects, string text, byte agentMask = 0, byte taxMask = 0)
        {
            // The exchange is strictly ordered: OpenCheck, one AddPosition per subject, AgentData,
            // PaymentData, then TotalPosition. Each step runs only if the previous reply's first
            // byte is OK, and any failure throws CashregisterException built from the error code
            // in the reply's second byte.
            try
            {
                lock (_locker)
                {
                    // All commands of one check travel over the same port instance, which is
                    // closed when the using block ends, also after a throw.
                    using (var port = GetOpenPort())
                    {
                        var command = CommandGenerator.GetCommand(KitCommand.OpenCheck, fiscalServerMode ? new byte[] {0x45, 0xa0} : new byte[] {});
                        port.Write(command, 0, command.Length);

                        // A null reply means a timeout or a frame that failed validation; at every
                        // step it ends the check with NoAnswer.
                        var response = ReadResponse(port);

                        if (response != null)
                        {
                            if (response[0] == (byte) ErrorCode.OK)
                            {
                                // With an empty list no positions are sent, and the payment and
                                // total are built for a sum of zero.
                                foreach (var subject in subjects)
                                {
                                    var subjectTLV = TLVBuilder.BuildSubject(subject.SubjectName, subject.Sum);
                                    
                                    command = CommandGenerator.GetCommand(KitCommand.AddPosition, subjectTLV.ToArray());
                                    port.Write(command, 0, command.Length);
                                    response = ReadResponse(port);
                                    if (response == null)
                                        throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);

                                    if (response[0] != (byte)ErrorCode.OK)
                                    {
                                        throw
                                            new CashregisterException(
                                                TerminalFAHelper.ConvertState((ErrorCode)response[1]),
                                                ((ErrorCode)response[1]).GetTypeDescription());
                                    }
                                }

                                // The phone comes from the first subject with a non-empty
                                // ProviderPhone, otherwise from a fixed fallback number; an
                                // agentMask of 0 means the AgentMask read by Initialize is used.
                                var agentData = TLVBuilder.BuildAgentData(
                                    subjects.FirstOrDefault(x => !string.IsNullOrEmpty(x.ProviderPhone)) != null
                                        ? subjects.FirstOrDefault(x => !string.IsNullOrEmpty(x.ProviderPhone)).
                                            ProviderPhone
                                        : "7-800-555-0100",
                                    agentMask != 0 ? agentMask : AgentMask);

                                command = CommandGenerator.GetCommand(KitCommand.AgentData, agentData.ToArray());
                                port.Write(command, 0, command.Length);
                                
                                response = ReadResponse(port);
                                if (response == null)
                                    throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
                                if (response[0] == (byte) ErrorCode.OK)
                                {
                                    // A taxMask of 0 falls back to DefaultTaxType from Initialize;
                                    // any other byte is cast directly to TaxType.
                                    var paymentData = TLVBuilder.BuildPaymentData(
                                        taxMask != 0
                                            ? (TaxType) taxMask
                                            : DefaultTaxType,
                                        subjects.Sum(x => x.Sum));

                                    command = CommandGenerator.GetCommand(KitCommand.PaymentData, paymentData.ToArray());
                                    port.Write(command, 0, command.Length);
                                    response = ReadResponse(port);
                                    if (response == null)
                                        throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);

                                    if (response[0] == (byte) ErrorCode.OK)
                                    {
                                        // TotalPosition payload: a leading byte 1, then the Size
                                        // bytes of the total converted by ConvertToPrice5, then
                                        // the document text in code page 866.
                                        var bytes = new List<byte>();
                                        bytes.Add((byte) 1);

                                        var price = ByteValue.ConvertToPrice5(subjects.Sum(x => x.Sum));
                                        for (var i = 0; i < price.Size; i++)
                                        {
                                            bytes.Add(price.ToArray()[i]);
                                        }
                                        bytes.AddRange(CurrentEncoding.GetBytes(text));

                                        command = CommandGenerator.GetCommand(KitCommand.TotalPosition, bytes.ToArray());
                                        port.Write(command, 0, command.Length);
                                        response = ReadResponse(port);
                                        if (response == null)
                                            throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);

                                        if (response[0] != (byte)ErrorCode.OK)
                                        {
                                            throw
                                                new CashregisterException(
                                                    TerminalFAHelper.ConvertState((ErrorCode)response[1]),
                                                    ((ErrorCode)response[1]).GetTypeDescription());
                                        }
                                    }
                                    else
                                    {
                                        throw
                                            new CashregisterException(TerminalFAHelper.ConvertState((ErrorCode) response[1]),
                                                ((ErrorCode) response[1]).GetTypeDescription());
                                    }
                                }
                                else
                                {
                                    throw
                                        new CashregisterException(TerminalFAHelper.ConvertState((ErrorCode) response[1]),
                                            ((ErrorCode) response[1]).GetTypeDescription());
                                }
                            }
                            else
                            {
                                throw
                                    new CashregisterException(TerminalFAHelper.ConvertState((ErrorCode) response[1]),
                                        ((ErrorCode) response[1]).GetTypeDescription());
                            }
                        }
                        else
                        {
                            throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
                        }
                    }
                }
            }
            catch (System.IO.IOException exc)
            {
                // I/O failures on the port, including a port that cannot be opened, are reported
                // as NoAnswer and keep the exception message; CashregisterException and all other
                // exceptions propagate unchanged.
                throw new CashregisterException(CashregisterStateEnum.NoAnswer, exc.Message);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Инициализация ФР и определение текущих параметров кассы
        /// </summary>
        /// <returns></returns>
        public CashregisterStateEnum Initialize()
        {
            // Three queries run in order on one port: hardware info, fiscal storage status, then
            // fiscal storage info. The first one that fails returns its mapped state, and the
            // fields set by later steps keep their previous values.
            try
            {
                lock (_locker)
                {
                    var fnLifePhase = (byte) 0x00;

                    using (var port = GetOpenPort())
                    {
                        var cmd = CommandGenerator.GetCommand(KitCommand.GetHardwareInfo);
                        port.Write(cmd, 0, cmd.Length);

                        var response = ReadResponse(port);

                        if (response != null)
                        {
                            if (response[0] == (byte) ErrorCode.OK)
                            {
                                // Everything after the result byte is the version text; a reply
                                // that holds only the result byte gives an empty string.
                                SoftVersion = Encoding.ASCII.GetString(response, 1, response.Length - 1);
                            }
                            else if (response[0] == 0x26)
                            {
                                SoftVersion = "Unknown";
                            }
                            else
                            {
                                // Other errors return early, so SoftVersion keeps whatever value
                                // it had before.
                                return TerminalFAHelper.ConvertState((ErrorCode) response[1]);
                            }
                        }
                        else
                        {
                            return CashregisterStateEnum.NoAnswer;
                        }

                        cmd = CommandGenerator.GetCommand(KitCommand.GetFnStatus);
                        port.Write(cmd, 0, cmd.Length);

                        response = ReadResponse(port);
                        
                        if (response != null)
                        {
                            if (response[0] == (byte) ErrorCode.OK)
                            {
                                // Byte 1 is the life phase; bytes 11 to 26 hold the 16-character
                                // FN number in ASCII.
                                fnLifePhase = response[1];
                                FN = Encoding.ASCII.GetString(response, 11, 16);
                            }
                            else
                            {
                                return TerminalFAHelper.ConvertState((ErrorCode) response[1]);
                            }
                        }
                        else
                        {
                            return CashregisterStateEnum.NoAnswer;
                        }

                        // A phase of exactly 1, or any phase with bit 0x04 set, stops
                        // initialization as NotFiscally. For example, 0x05 has bit 0x04 set and
                        // stops here, while 0x03 passes both tests and continues.
                        if (fnLifePhase == 1 || (fnLifePhase & 0x04) > 0)
                        {
                            NotFiscally = true;
                            return CashregisterStateEnum.NotFiscally;
                        }

                        cmd = CommandGenerator.GetCommand(KitCommand.GetFnInfo);
                        port.Write(cmd, 0, cmd.Length);

                        response = ReadResponse(port);
                        
                        if (response != null)
                        {
                            if (response[0] == (byte) ErrorCode.OK)
                            {
                                // Reply layout used here: bytes 1 to 20 are the RNM, 21 to 32 the
                                // INN, 34 the default tax byte and 35 the agent mask. A zero tax
                                // byte also means NotFiscally and leaves RNM, INN and AgentMask
                                // untouched.
                                var defaultTax = response[34];
                                if (defaultTax == 0)
                                {
                                    NotFiscally = true;
                                    return CashregisterStateEnum.NotFiscally;
                                }

                                RNM = Encoding.ASCII.GetString(response, 1, 20).Trim();
                                INN = Encoding.ASCII.GetString(response, 21, 12).Trim();
                                AgentMask = response[35];

                                DefaultTaxType = TerminalFAHelper.GetDefaultTax(defaultTax);

                                // A nonzero tax byte that still maps to TaxType.Unknown is
                                // reported as UnknownError and leaves the instance uninitialized
                                // for the status methods.
                                return DefaultTaxType == TaxType.Unknown
                                    ? CashregisterStateEnum.UnknownError
                                    : CashregisterStateEnum.Regular;
                            }

                            return TerminalFAHelper.ConvertState((ErrorCode) response[1]);
                        }

                        return CashregisterStateEnum.NoAnswer;
                    }
                }
            }
            catch (System.IO.IOException)
            {
                // An IOException becomes NoAnswer with an empty message, whereas Check keeps the
                // exception message.
                throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Тест устройства на готовность работы (проверка статуса ККМ)
        /// </summary>
        /// <returns></returns>
        public CashregisterStateEnum GetCashregisterStatus()
        {
            CashregisterStateEnum response;

            // Both guards return without touching the port, so they depend only on what Initialize
            // recorded.
            if(NotFiscally)
                return CashregisterStateEnum.NotFiscally;

            if (DefaultTaxType == TaxType.Unknown)
                return CashregisterStateEnum.InitError;

            var monitorLocked = false;
            try
            {
                // Waits at most 3 seconds for the lock; if another operation still holds it, no
                // query is made and the method falls through to Regular.
                if (monitorLocked = Monitor.TryEnter(_locker, TimeSpan.FromSeconds(3) /* Timeout */))
                {
                    // GetState throws for an error reply or a missing reply; such exceptions leave
                    // this method only after the finally block has released the lock.
                    var state = GetState();

                    if (state.Result != ErrorCode.OK)
                    {
                        throw new CashregisterException(TerminalFAHelper.ConvertState(state.Result), state.Result.GetTypeDescription());
                    }

                    // Any printer status other than OK is reported as PrinterError rather than
                    // thrown.
                    if (state.PrinterStatus != TerminalFAPrinterStatus.OK)
                    {
                        return CashregisterStateEnum.PrinterError;
                    }
                }

                response = CashregisterStateEnum.Regular;
            }
            finally
            {
                // Exits only if TryEnter succeeded, because exiting a monitor the thread does not
                // own throws SynchronizationLockException.
                if (monitorLocked)
                {
                    Monitor.Exit(_locker);
                }
            }

            return response;
        }

        /// <summary>
        /// Проверка кассы перед смоной (переоткрытие смены)
        /// </summary>
        /// <returns></returns>
        public CashregisterStateEnum Validate()
        {
            if (NotFiscally)
                return CashregisterStateEnum.NotFiscally;

            if (DefaultTaxType == TaxType.Unknown)
                return CashregisterStateEnum.InitError;

            CashregisterStateEnum result;
            // Outcome by fiscal storage state. With a shift open, any pending document is
            // cancelled and an OpenCheck probe is sent: an accepted probe is cancelled again and
            // gives Regular, a Session24 error closes and reopens the shift, and any other error
            // throws. With no shift open, any pending document is cancelled and a shift is opened.
            try
            {
                lock (_locker)
                {
                    // Each helper below opens and closes its own port; holding the lock here keeps
                    // other operations from interleaving between those calls.
                    var fnStatus = GetFiscalStorageStatus();

                    if (fnStatus.Result == ErrorCode.OK)
                    {
                        if (fnStatus.SessionIsOpen)
                        {
                            if (fnStatus.CurrentDocument != 0)
                            {
                                var errorCode = CancelDocument();
                                if (errorCode != ErrorCode.OK)
                                {
                                    throw new CashregisterException(TerminalFAHelper.ConvertState(errorCode), errorCode.GetTypeDescription());
                                }
                            }
                            
                            byte[] response;
                            // A serial port can be held by only one open SerialPort at a time, so
                            // this one is closed before CancelDocument opens its own.
                            using (var fr = GetOpenPort())
                            {
                                var cmd = CommandGenerator.GetCommand(KitCommand.OpenCheck, fiscalServerMode ? new byte[] { 0x45, 0xa0 } : new byte[] { });
                                fr.Write(cmd, 0, cmd.Length);

                                response = ReadResponse(fr);
                            }

                            if (response == null)
                                return CashregisterStateEnum.NoAnswer;

                            // The probe check is cancelled at once; only the fact that it could be
                            // opened matters.
                            if (response[0] == (byte)ErrorCode.OK)
                            {
                                var errCode = CancelDocument();

                                if (errCode == ErrorCode.OK)
                                {
                                    result = CashregisterStateEnum.Regular;
                                }
                                else
                                {
                                    throw new CashregisterException(TerminalFAHelper.ConvertState(errCode),
                                        errCode.GetTypeDescription());
                                }
                            }
                            else
                            {
                                var errCode = (ErrorCode) response[1];
                                
                                if (errCode == Types.ErrorCode.Session24)
                                {
                                    // Session24 is answered by closing the current shift and
                                    // opening a new one; if either step fails, the method throws
                                    // with that step's code.
                                    errCode = CloseSession();
                                    if (errCode == ErrorCode.OK)
                                    {
                                        errCode = OpenSession();

                                        if (errCode == ErrorCode.OK)
                                        {
                                            result = CashregisterStateEnum.Regular;
                                        }
                                        else
                                            throw new CashregisterException(TerminalFAHelper.ConvertState(errCode), errCode.GetTypeDescription()); 
                                    }
                                    else
                                        throw new CashregisterException(TerminalFAHelper.ConvertState(errCode), errCode.GetTypeDescription());
                                }
                                else
                                    throw new CashregisterException(TerminalFAHelper.ConvertState(errCode), errCode.GetTypeDescription());
                            }
                        }
                        else
                        {
                            if (fnStatus.CurrentDocument != 0)
                            {
                                var errorCode = CancelDocument();
                                if (errorCode != ErrorCode.OK)
                                {
                                    throw new CashregisterException(TerminalFAHelper.ConvertState(errorCode), errorCode.GetTypeDescription());
                                }
                            }

                            var errCode = OpenSession();
                            if (errCode == ErrorCode.OK)
                            {
                                result = CashregisterStateEnum.Regular;
                            }
                            else
                            {
                                throw new CashregisterException(TerminalFAHelper.ConvertState(errCode),
                                    errCode.GetTypeDescription());
                            }
                        }
                    }
                    else
                    {
                        throw new CashregisterException(TerminalFAHelper.ConvertState(fnStatus.Result),
                            fnStatus.Result.GetTypeDescription());
                    }
                }
            }
            catch (System.IO.IOException)
            {
                // Unlike the other failures in this method, I/O errors are returned as NoAnswer
                // instead of being thrown.
                result = CashregisterStateEnum.NoAnswer;
            }

            return result;
        }

        /// <summary>
        /// Тип устройства
        /// </summary>
        public PrinterModel PrinterType
        {
            get { return PrinterModel.TerminalFA; }
        }
        /// <summary>
        /// Наименование устройства
        /// </summary>
        public string PrinterName
        {
            get { return PrinterType.GetTypeDescription(); }
        }

        public PrinterStateEnum Initialize(hardware.Common.Printers.Settings.PrinterSettings settings)
        {
            // Always throws; this device takes its setup and state from the cash-register
            // Initialize and GetCashregisterStatus.
            throw new InvalidOperationException("Эта операция недопустима для данного устройства");
        }

        public PrinterStateEnum GetStatus()
        {
            throw new InvalidOperationException("Эта операция недопустима для данного устройства");
        }

        /// <summary>
        /// Печать документа, контроль отсутствия бумаги заранее не проверяется
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public PrinterStateEnum PrintReceipt(string text)
        {
            try
            {
                // Two extra line breaks are appended before the text is printed and the tape is
                // cut.
                text = text + Environment.NewLine + Environment.NewLine;
                // Print and Cut run under one hold of the lock, so no other command can land
                // between the text and the cut.
                lock (_locker)
                {
                    Print(text);
                    Cut();
                }
                return PrinterStateEnum.Regular;
            }
            catch
            {
                // Any failure, including a CashregisterException or a port that will not open, is
                // reduced to PrintError, and its details are dropped.
                return PrinterStateEnum.PrintError;
            }
        }

        /// <summary>
        /// Печать документа по частям (фрагментам). Позволяет выполнить печать документа с форматированием. 
        /// </summary>
        /// <param name="fragments"></param>
        /// <returns></returns>
        public PrinterStateEnum PrintReceiptByFragments(List<PrintFragment> fragments)
        {
            try
            {
                // Formatting happens before the lock is taken; each resulting line is then sent as
                // its own PrintTextLine command over a newly opened port.
                var lines = TextFormatter.Format(fragments);
                lock (_locker)
                {
                    foreach (var line in lines)
                    {
                        Print(line);
                    }
                    Cut();
                }
                return PrinterStateEnum.Regular;
            }
            catch
            {
                return PrinterStateEnum.PrintError;
            }
        }

        /// <summary>
        /// Nothing to release, because each operation opens and disposes its own SerialPort.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// QR and barcode printing are not offered; the QR overload of PrintReceiptByFragments
        /// always throws.
        /// </summary>
        public bool SupportQRCodePrint
        {
            get { return false; }
        }
        /// <summary>
        /// Virtual, so a derived class can report barcode support.
        /// </summary>
        public virtual bool SupportBarCodePrint
        {
            get { return false; }
        }
        public PrinterStateEnum PrintReceiptByFragments(List<PrintFragment> fragments, hardware.Common.QRCode.IQrData qrCode)
        {
            throw new InvalidOperationException("Эта операция недопустима для данного устройства");
        }

        /// <summary>
        /// Открытие смены в кассе
        /// </summary>
        /// <returns></returns>
        ErrorCode OpenSession()
        {
            // Opens a shift by sending BeginDocument with payload 1 and then EndDocument. The
            // second byte of the first failing reply is returned as the error code, and any
            // exception, including one from indexing a null reply, yields UnknownError.
            try
            {
                using (var port = GetOpenPort())
                {
                    var command = CommandGenerator.GetCommand(KitCommand.BeginDocument, new byte[] {1});
                    port.Write(command, 0, command.Length);

                    var response = ReadResponse(port);
                    if (response[0] == (byte) ErrorCode.OK)
                    {
                        command = CommandGenerator.GetCommand(KitCommand.EndDocument);
                        port.Write(command, 0, command.Length);

                        response = ReadResponse(port);
                        if (response[0] == (byte) ErrorCode.OK)
                        {
                            return ErrorCode.OK;
                        }

                        return (ErrorCode) response[1];
                    }

                    return (ErrorCode)response[1];
                }
            }
            catch { return ErrorCode.UnknownError; }
        }

        /// <summary>
        /// Закрытие смены в кассе
        /// </summary>
        /// <returns></returns>
        ErrorCode CloseSession()
        {
            // Follows the same two-step pattern as OpenSession: the CloseSession command and then
            // EndDocument must both be answered with OK.
            try
            {
                using (var port = GetOpenPort())
                {
                    var command = CommandGenerator.GetCommand(KitCommand.CloseSession, new byte[] {1});
                    port.Write(command, 0, command.Length);
                    
                    var response = ReadResponse(port);
                    if (response[0] == (byte)ErrorCode.OK)
                    {
                        command = CommandGenerator.GetCommand(KitCommand.EndDocument);
                        port.Write(command, 0, command.Length);
                        
                        response = ReadResponse(port);
                        if (response[0] == (byte)ErrorCode.OK)
                        {
                            return ErrorCode.OK;
                        }
                        
                        return (ErrorCode)response[1];
                    }
                    
                    return (ErrorCode)response[1];
                }
            }
            catch { return ErrorCode.UnknownError; }
        }

        /// <summary>
        /// Сброс документа
        /// </summary>
        /// <returns></returns>
        ErrorCode CancelDocument()
        {
            // Returns OK, the device error code from byte 1 of the reply, or UnknownError for any
            // exception; it never throws.
            try
            {
                using (var port = GetOpenPort())
                {
                    var command = CommandGenerator.GetCommand(KitCommand.CancelDocument);
                    port.Write(command, 0, command.Length);

                    var response = ReadResponse(port);
                    if (response[0] == (byte)ErrorCode.OK)
                    {
                        return ErrorCode.OK;
                    }

                    return (ErrorCode)response[1];
                }
            }
            catch { return ErrorCode.UnknownError; }
        }
        
        /// <summary>
        /// Получить статус ФР
        /// </summary>
        /// <returns></returns>
        private TerminalFAStatus GetState()
        {
            // Unlike the helpers that return an ErrorCode, this one throws CashregisterException
            // for an error reply or a missing reply, and turns IOException into NoAnswer.
            try
            {
                using (var port = GetOpenPort())
                {
                    var command = CommandGenerator.GetCommand(KitCommand.GetState);
                    port.Write(command, 0, command.Length);

                    var response = ReadResponse(port);

                    if (response != null)
                    {
                        if (response[0] == (byte) ErrorCode.OK)
                        {
                            // Reply layout: bytes 1 to 12 are the factory number (code page 866);
                            // bytes 13 to 17 are the year offset from 2000, month, day, hour and
                            // minute; byte 18 is nonzero when fatal errors exist; byte 19 is the
                            // printer status. Seconds are set to 0, and out-of-range date bytes
                            // make the DateTime constructor throw.
                            return new TerminalFAStatus()
                            {
                                Result = ErrorCode.OK,
                                FactoryNumber = CurrentEncoding.GetString(response, 1, 12),
                                CurrentDateTime = new DateTime(response[13] + 2000, response[14],
                                    response[15], response[16], response[17], 0),
                                FatalErrors = response[18] == 0 ? false : true,
                                PrinterStatus = (TerminalFAPrinterStatus) response[19],
                            };
                        }

                        var errorCode = (ErrorCode) response[1];
                        throw new CashregisterException(TerminalFAHelper.ConvertState(errorCode),
                            errorCode.GetTypeDescription());
                    }

                    throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
                }
            }
            catch (System.IO.IOException)
            {
                throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
            }
            catch
            {
                throw;
            }
        }

        private FiscalStorageStatus GetFiscalStorageStatus()
        {
            try
            {
                using (var port = GetOpenPort())
                {
                    var command = CommandGenerator.GetCommand(KitCommand.GetFnStatus);
                    port.Write(command, 0, command.Length);

                    var response = ReadResponse(port);

                    if (response != null)
                    {
                        if (response[0] == (byte) ErrorCode.OK)
                        {
                            // Reply layout: byte 1 is the life phase, 2 the current document
                            // (Validate cancels a document whenever it is nonzero), 3 the document
                            // data, 4 nonzero when a shift is open, and 5 the flags.
                            return new FiscalStorageStatus()
                            {
                                Result = ErrorCode.OK,
                                LifePhase = (FiscalStorageLifePhase) response[1],
                                CurrentDocument = response[2],
                                DocumentData = response[3],
                                SessionIsOpen = response[4] == 0 ? false : true,
                                Flags = response[5],
                            };
                        }

                        var errorCode = (ErrorCode) response[1];
                        throw new CashregisterException(TerminalFAHelper.ConvertState(errorCode),
                            errorCode.GetTypeDescription());
                    }

                    throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
                }
            }
            catch (System.IO.IOException)
            {
                throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The payload is two zero bytes followed by the text in code page 866, sent as a single
        /// PrintTextLine command. A null reply does not throw here; only a reply whose first byte
        /// is not OK does.
        /// </summary>
        private void Print(string text)
        {
            var data = new List<byte>();
            data.Add(0x00);
            data.Add(0x00);
            data.AddRange(CurrentEncoding.GetBytes(text));

            byte[] cmd = CommandGenerator.GetCommand(KitCommand.PrintTextLine, data.ToArray());
            using (var port = GetOpenPort())
            {
                port.Write(cmd, 0, cmd.Length);

                var response = ReadResponse(port);
                if (response != null && response[0] != (byte)ErrorCode.OK)
                    throw new CashregisterException(TerminalFAHelper.ConvertState((ErrorCode)response[1]), ((ErrorCode)response[1]).GetTypeDescription());
            }
        }
        
        /// <summary>
        /// Reply handling is the same as in Print: only a non-OK first byte throws.
        /// </summary>
        private void Cut()
        {
            byte[] cmd = CommandGenerator.GetCommand(KitCommand.CutTape);
            using (var port = GetOpenPort())
            {
                port.Write(cmd, 0, cmd.Length);
                var response = ReadResponse(port);
                if (response != null && response[0] != (byte)ErrorCode.OK)
                    throw new CashregisterException(TerminalFAHelper.ConvertState((ErrorCode)response[1]), ((ErrorCode)response[1]).GetTypeDescription());
            }
        }

        /// <summary>
        /// Creates and opens a new port on every call, using the stored settings and a 10000 ms
        /// read timeout. The caller owns the port and must dispose it, and exceptions from Open
        /// propagate to the caller.
        /// </summary>
        SerialPort GetOpenPort()
        {
            var port = new SerialPort(PortName);
            PortSettingsSetter.SetPortSettings(port, Settings);
            port.ReadTimeout = READ_TIMEOUT * 1000;
            port.Open();
            
            return port;
        }

        /// <summary>
        /// Читает данные из ответа и возвращает их
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        private byte[] ReadResponse(SerialPort port)
        {
            try
            {
                // Cleared first, so that after a failed read LastResponse is null rather than an
                // older reply.
                LastResponse = null;

                var header = new byte[1030];

                // The four header bytes are read one at a time; each Read blocks for up to
                // ReadTimeout, and a timeout exception ends in the catch below, which returns
                // null.
                for (var i = 0; i < 4; i++)
                {
                    port.Read(header, i, 1);
                }

                // Bytes 2 and 3 hold the payload length, high byte first: 0x01 and 0x02 give 258.
                // The frame then has length + 2 more bytes, so the whole frame is length + 6
                // bytes.
                var length = header[2] << 8;
                length += header[3];

                var date = DateTime.Now;
                // Polls every 50 ms until the rest of the frame has arrived, giving up after 10
                // seconds; the Read below then takes whatever is available, possibly fewer bytes
                // than asked for.
                while (port.BytesToRead < length + 2)
                {
                    Thread.Sleep(50);
                    if (DateTime.Now.Subtract(date) > TimeSpan.FromSeconds(10))
                        break;
                }

                port.Read(header, 4, length + 2);
                
                // Trims the buffer to the frame length, so ResponseParser sees only this frame and
                // not the unused tail.
                header = header.Take(length + 6).ToArray();

                // Only a frame that passes ResponseParser.IsValid yields data; anything else, like
                // any exception above, returns null.
                if (ResponseParser.IsValid(header))
                {
                    LastResponse = ResponseParser.GetData(header);

                    return LastResponse;
                }
            }
            catch
            {

            }
            
            return null;
        }

        /// <summary>
        /// Запрашивает и возвращает параметры смены
        /// </summary>
        /// <returns></returns>
        public SessionParameters GetSessionParameters()
        {
            try
            {
                lock (_locker)
                {
                    using (var port = GetOpenPort())
                    {
                        var command = CommandGenerator.GetCommand(KitCommand.GetShiftStatus);
                        port.Write(command, 0, command.Length);

                        var response = ReadResponse(port);

                        if (response != null)
                        {
                            if (response[0] == (byte) ErrorCode.OK)
                            {
                                // Byte 1 is nonzero when the shift is open. The shift and check
                                // numbers are 16-bit little-endian: bytes 0x05 and 0x01 give 5 +
                                // 256 = 261.
                                return new SessionParameters()
                                {
                                    Result = ErrorCode.OK,
                                    SessionIsOpen = response[1] == 0 ? false : true,
                                    SessionNumber = response[2] + (response[3] << 8),
                                    CheckNumber = response[4] + (response[5] << 8)
                                };
                            }

                            var errorCode = (ErrorCode) response[1];
                            throw new CashregisterException(TerminalFAHelper.ConvertState(errorCode),
                                errorCode.GetTypeDescription());
                        }

                        throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
                    }
                }
            }
            catch (System.IO.IOException)
            {
                throw new CashregisterException(CashregisterStateEnum.NoAnswer, string.Empty);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Проверяет что на порту отзывается нужная нам касса
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool ItsYou(SerialPort port)
        {
            // Works on a port that the caller has already opened and configured, and takes no
            // lock. It waits a fixed 200 ms and reads only what has arrived by then, so a slower
            // reply, like any exception, gives false.
            try
            {
                var command = CommandGenerator.GetCommand(KitCommand.GetDevicename);
                port.Write(command, 0, command.Length);

                Thread.Sleep(200);

                if (port.BytesToRead != 0)
                {
                    var data = new byte[port.BytesToRead];
                    port.Read(data, 0, data.Length);

                    if (ResponseParser.IsValid(data))
                    {
                        data = ResponseParser.GetData(data);

                        // The first data byte is skipped as the result byte; the rest must read as
                        // terminal-fa after lowercasing.
                        return
                            CurrentEncoding.GetString(data.Skip(1).ToArray()).ToLower().Equals(
                                "terminal-fa");
                    }
                }
            }
            catch
            {
            }

            return false;
        }
    }
}
