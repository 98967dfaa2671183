/*
 * Drives a bill acceptor over a serial port with the CCNet command set. The constructor opens the
 * port. Initialize then resets the device and loads its bill table into CurrencyTable. WorkCycle
 * polls in a loop, turns each reported state into commands, and raises the acceptance, rejection
 * and status events. Activate, Deactivate and AddTaskToReboot only set flags that the polling loop
 * acts on during later passes. Initialize and the Firmware property throw once WorkCycle has
 * started. MakeUpdate sets FirmwareUpdating, which makes the loop skip polling while segments are
 * written, and clears it in a finally block.
 */
namespace CCNet
{
    using Helpers;
    using Helpers.Tracing;
    using hardware.Common.BillAcceptors;
    using hardware.Common.Enums;
    using hardware.Common.PortSettings;
    using System;
    using System.Diagnostics;
    using System.IO.Ports;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Each instance owns one SerialPort for its whole life, and Dispose closes it; all state below
    /// is shared between the polling loop and the public methods.
    /// </summary>
    public class CCNetDevice : IBillAcceptor, IDisposable
    {
        private SerialPort Port { get; set; }

        /// <summary>
        /// Last status reported through OnChangeStatus; comparing against it keeps the same status
        /// from being raised on every poll.
        /// </summary>
        private BillAcceptorStateEnum _state = BillAcceptorStateEnum.Regular;

        /// <summary>
        /// Last frame read by ReadAnswer_ForUpdate, which the firmware steps inspect at index 3
        /// right after a true return; it is separate from Response, which ReadResponse fills.
        /// </summary>
        private byte[] buffer;

        public CCNetDevice(string portName, PortSettings settings)
        {
            Port = new SerialPort(portName);
            PortSettingsSetter.SetPortSettings(Port, settings);

            // The port is opened here, so construction fails if the port cannot be opened.
            Port.Open();
        }

        /// <summary>
        /// Set by Dispose; WorkCycle checks it before and after each 50 ms sleep to leave the loop.
        /// </summary>
        private bool IsTerminate { get; set; }

        /// <summary>
        /// Last frame that passed validation in ReadResponse, or null after a read that produced no
        /// valid frame.
        /// </summary>
        private byte[] Response { get; set; }

        /// <summary>
        /// Compared with StateCode so the REJECTING case can tell the first poll of a rejection
        /// from repeats.
        /// </summary>
        private byte PreviousStateCode { get; set; }

        /// <summary>
        /// Byte 3 of the last DATA reply to POLL; IsBusy interprets it as a CCNetState.
        /// </summary>
        private byte StateCode { get; set; }

        /// <summary>
        /// Byte 4 of that reply when the reply is longer than 6 bytes, otherwise 0; GetNominal
        /// passes it to CurrencyTable.
        /// </summary>
        private byte SubStateCode { get; set; }

        /// <summary>
        /// Set on entry to WorkCycle and not cleared anywhere in this class, so Initialize and
        /// Firmware throw from then on.
        /// </summary>
        private bool WorkCycleIsRunning { get; set; }

        /// <summary>
        /// Acted on only when a poll reports DISABLED, and cleared when the enable command is sent.
        /// </summary>
        private bool ActivateNecessary { get; set; }

        /// <summary>
        /// Acted on only when a poll reports IDLING, and cleared when the disabling command is
        /// sent.
        /// </summary>
        private bool DeactivateNecessary { get; set; }



        #region свойства и события использующиеся для прошивки
        /// <summary>
        /// Set by MakeUpdate and sent in list order by DownloadFirmWare.
        /// </summary>
        private List<Firmware.DataSegment> DataSegments { get; set; }

        /// <summary>
        /// IsBusy is true while the last polled state is any of these.
        /// </summary>
        private CCNetState[] BusyStates = new[] {
            CCNetState.ACCEPTING,
            CCNetState.STACKING,
            CCNetState.RETURNING,
            CCNetState.HOLDING,
            CCNetState.REJECTING,
            CCNetState.PAUSE,
            CCNetState.ESCROW,
            CCNetState.STACKED,
            CCNetState.RETURNED
        };

        /// <summary>
        /// While true, each WorkCycle pass only sleeps, so the update exchange has the port to
        /// itself.
        /// </summary>
        private bool FirmwareUpdating { get; set; }

        /// <summary>
        /// Becomes true when the device confirms the last segment, and false when a segment write
        /// fails or is not confirmed.
        /// </summary>
        public bool IsSuccessDownload { get; set; }

        #endregion

        /// <summary>
        /// Set by AddTaskToReboot; the next pass that is not blocked by an update runs the reset
        /// sequence and clears it.
        /// </summary>
        private bool RebootRequired { get; set; }

        #region Свойства интерфейса IBillAcceptor
        public BillAcceptorModel BillAcceptorType
        {
            get { return BillAcceptorModel.CCNet; }
        }

        public string BillAcceptor
        {
            get { return BillAcceptorType.GetTypeDescription(); }
        }
        #endregion

        #region События интерфейса IBillAcceptor

        public event Func<int, bool> CanBeAccepted;
        public event Action<int> BillAccepted;
        public event Action<int> CoinAccepted;
        public event Action<BillAcceptorStateEnum> OnChangeStatus;
        public event Action OnRejecting;
        #endregion

        /// <summary>
        /// Blocks the calling thread until Dispose sets IsTerminate. Each pass sleeps 50 ms and
        /// then, unless an update is running, sends POLL and answers according to the reported
        /// state. An exception in a pass is logged and the loop goes on.
        /// </summary>
        public void WorkCycle()
        {
            WorkCycleIsRunning = true;
            while (!IsTerminate)
            {
                try
                {
                    Thread.Sleep(50);

                    // A second check, so a Dispose during the sleep does not send one more poll to
                    // a closing port.
                    if (IsTerminate)
                    {
                        break;
                    }

                    if (!FirmwareUpdating)
                    {
                        // Three RESET/ACK exchanges, the first two each followed by a 5 s pause,
                        // so a pending reboot delays this pass by at least 10 s.
                        if (RebootRequired)
                        {
                            SendCommand(CCNetCommand.RESET);
                            ReadResponse();
                            SendCommand(CCNetCommand.ACK);
                            Thread.Sleep(TimeSpan.FromSeconds(5));

                            SendCommand(CCNetCommand.RESET);
                            ReadResponse();
                            SendCommand(CCNetCommand.ACK);
                            Thread.Sleep(TimeSpan.FromSeconds(5));

                            SendCommand(CCNetCommand.RESET);
                            ReadResponse();
                            SendCommand(CCNetCommand.ACK);
                            RebootRequired = false;
                        }

                        SendCommand(CCNetCommand.POLL);
                        var type = ReadResponse();
                        // Only DATA replies carry a state; ACK, NACK, WRONG_COMMAND, WRONG_CRC and
                        // NO_ANSWER all go to the else branch.
                        if (type == ResponseType.DATA)
                        {
                            PreviousStateCode = StateCode;
                            StateCode = Response[3];
                            // A 6-byte frame holds its CRC at indexes 4 and 5, so the substate is
                            // taken only from longer frames.
                            SubStateCode = (Response.Length > 6) ? Response[4] : (byte)(0);
                            // Status changes are reported before the state-specific handling
                            // below.
                            SetBillAcceptorState(StateCode);

                            switch (StateCode)
                            {
                                case (byte)CCNetState.POWER_UP:
                                    SendCommand(CCNetCommand.RESET);
                                    // The reset reply is answered with ACK when ReadResponse
                                    // classed it as ACK, and with NACK otherwise.
                                    SendCommand(ReadResponse() == ResponseType.ACK ? CCNetCommand.ACK : CCNetCommand.NACK);
                                    break;

                                case (byte)CCNetState.IDLING:
                                    if (DeactivateNecessary)
                                    {
                                        DeactivateNecessary = false;
                                        // Deactivation sends ENABLE_BILL_TYPES with six zero
                                        // bytes, and activation (DISABLED case) sends six 0xFF
                                        // bytes.
                                        SendCommand(CCNetCommand.ENABLE_BILL_TYPES, new byte[6]);
                                        SendCommand(ReadResponse() == ResponseType.ACK ? CCNetCommand.ACK : CCNetCommand.NACK);
                                    }
                                    break;

                                case (byte)CCNetState.DISABLED:
                                    if (ActivateNecessary)
                                    {
                                        ActivateNecessary = false;
                                        SendCommand(CCNetCommand.ENABLE_BILL_TYPES, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });
                                        SendCommand(ReadResponse() == ResponseType.ACK ? CCNetCommand.ACK : CCNetCommand.NACK);
                                    }
                                    break;

                                case (byte)CCNetState.STACKED:
                                    {
                                        var nominal = GetNominal(out var isCoin);
                                        // isCoin selects which event fires. A zero nominal from
                                        // CurrencyTable raises no event, but the poll is still
                                        // acknowledged.
                                        if (nominal != 0)
                                        {
                                            (isCoin ? CoinAccepted : BillAccepted)?.Invoke(nominal);
                                        }
                                        SendCommand(CCNetCommand.ACK);
                                    }
                                    break;

                                case (byte)CCNetState.ESCROW:
                                    {
                                        var nominal = GetNominal();
                                        // The escrowed note is stacked only when its nominal is
                                        // non-zero and CanBeAccepted returns true. With no
                                        // subscriber the answer defaults to true, and with several
                                        // subscribers only the last handler's result counts.
                                        // Example: nominal 0 always leads to RETURN.
                                        var isStacking = nominal != 0 && (CanBeAccepted?.Invoke(nominal) ?? true);
                                        SendCommand(isStacking ? CCNetCommand.STACK : CCNetCommand.RETURN);
                                        SendCommand(ReadResponse() == ResponseType.ACK ? CCNetCommand.ACK : CCNetCommand.NACK);
                                    }
                                    break;

                                case (byte)CCNetState.REJECTING:
                                    // The state differs from the previous one only on the first
                                    // poll of a rejection, so OnRejecting fires once even though
                                    // REJECTING repeats over several polls.
                                    if (PreviousStateCode != StateCode)
                                    {
                                        OnRejecting?.Invoke();
                                    }
                                    SendCommand(CCNetCommand.ACK);
                                    break;

                                default:
                                    SendCommand(CCNetCommand.ACK);
                                    break;
                            }
                        }
                        else
                        {
                            // The UnitDisabled status is raised once when the device goes silent.
                            // The next DATA reply goes through SetBillAcceptorState, which reports
                            // the real status again because it differs.
                            if (type == ResponseType.NO_ANSWER && _state != BillAcceptorStateEnum.UnitDisabled)
                            {
                                _state = BillAcceptorStateEnum.UnitDisabled;
                                OnChangeStatus?.Invoke(_state);
                            }
                            // Every non-DATA reply, silence included, is answered with NACK.
                            SendCommand(CCNetCommand.NACK);
                        }
                    }
                }
                catch (Exception exc)
                {
                    Logs.Trace("WorkCycle()", exc, TraceCategoryEnum.INFO);
                }
            }
        }

        /// <summary>
        /// Each request cancels the opposite one, so only the latest call is acted on.
        /// </summary>
        public void Activate()
        {
            ActivateNecessary = true;
            DeactivateNecessary = false;
        }
        
        public void Deactivate()
        {
            DeactivateNecessary = true;
            ActivateNecessary = false;
        }

        /// <summary>
        /// Resets the device, acknowledges the reply and loads the bill table. It throws if called
        /// after WorkCycle has started or if the table cannot be read in three attempts.
        /// </summary>
        public void Initialize()
        {
            if (WorkCycleIsRunning) throw new ApplicationException("Метод нужно вызывать до старта рабочего потока");

            SendCommand(CCNetCommand.RESET);
            SendCommand(ReadResponse() == ResponseType.ACK ? CCNetCommand.ACK : CCNetCommand.NACK);
            GetBillTable();
        }

        /// <summary>
        /// Makes up to three attempts. Each one sends GET_BILL_TABLE and waits 1 s before reading
        /// the reply. An exception resets the device and waits 3 s before the next attempt.
        /// </summary>
        private void GetBillTable()
        {
            int tries = 0;
            while (tries < 3)
            {
                tries++;
                Logs.Trace("Попытка опознать номиналы принимаемых купюр №" + tries, TraceCategoryEnum.INFO);
                try
                {
                    SendCommand(CCNetCommand.GET_BILL_TABLE);
                    Thread.Sleep(TimeSpan.FromSeconds(1));

                    var resp = ReadResponse();
                    // A reply classed as ACK is parsed too. That class only means byte 3 is 0,
                    // which the parsing below reads as a zero nominal for entry 0.
                    if (resp == ResponseType.ACK || resp == ResponseType.DATA)
                    {
                        var billtable = Response;
                        var currencyTable = new Dictionary<byte, int>();

                        // Entries are 5 bytes long and start at index 3, and the count is (Length
                        // - 5) / 5, which leaves out the 3 leading bytes and the 2 CRC bytes.
                        // Example: a 125-byte frame gives 24 entries, and entry 2 starts at index
                        // 13.
                        for (byte currencyIterator = 0; currencyIterator < ((billtable.Length - 5) / 5); currencyIterator++)
                        {
                            var billStartIndex = (5 * currencyIterator) + 3;
                            // Byte 4 of an entry is a power of ten; bytes 1 to 3 of the entry are
                            // not read.
                            var currencyPower = billStartIndex + 4;

                            int nominal = billtable[billStartIndex];
                            // Example: nominal byte 5 with power byte 2 becomes 50 and then 500.
                            // The power byte is decremented inside Response itself, and a zero
                            // nominal stays zero.
                            while (billtable[currencyPower] > 0 && nominal > 0)
                            {
                                nominal *= 10;
                                billtable[currencyPower]--;
                            }
                            // Keys are entry positions 0 to n-1.
                            currencyTable.Add(currencyIterator, nominal);
                        }

                        // A valid frame shorter than 10 bytes yields no entries, so the attempt
                        // counts as failed and the loop tries again.
                        if (currencyTable != null && currencyTable.Count > 0)
                        {
                            CurrencyTable.ChangeCurrencyTable(currencyTable);
                            return;
                        }
                    }
                }
                catch (Exception exc)
                {
                    Logs.Trace("CCnet GetBillTable() exception:" + exc.Message, TraceCategoryEnum.INFO);
                    SendCommand(CCNetCommand.RESET);
                    Thread.Sleep(3000);
                }
            }
            // Reached only after all three attempts fail, which makes Initialize fail as well.
            throw new Exception("Не удалось опознать номиналы купюр купюроприемника");
        }

        /// <summary>
        /// Sends IDENTIFICATION and returns the token in the ASCII reply that starts at the first
        /// prefix found and ends before the next space. It returns empty when no prefix or closing
        /// space is found, or on any exception, for example GetString receiving a null Response
        /// after a missing reply.
        /// </summary>
        public string Firmware 
        {
            get
            {
                if (WorkCycleIsRunning) throw new ApplicationException("Метод нужно вызывать до старта рабочего потока");
                try
                {
                    var returnString = string.Empty;
                    SendCommand(CCNetCommand.IDENTIFICATION);
                    SendCommand(ReadResponse() == ResponseType.ACK ? CCNetCommand.ACK : CCNetCommand.NACK);
                    var result = Encoding.ASCII.GetString(Response);
                    if (!string.IsNullOrEmpty(result))
                    {
                        var startIndex = result.IndexOf("MSM");
                        // Prefixes are tried in order, so MSM is matched before SM, which it
                        // contains.
                        if (startIndex == -1) startIndex = result.IndexOf("SM");
                        if (startIndex == -1) startIndex = result.IndexOf("MV");
                        if (startIndex == -1) startIndex = result.IndexOf("MF");
                        if (startIndex == -1) startIndex = result.IndexOf("FL");
                        if (startIndex == -1) startIndex = result.IndexOf("VU");
                        if (startIndex != -1)
                        {
                            // The search for a space starts just past the prefix. Example: the
                            // text "xx SM300 yy" gives startIndex 3 and lastIndex 8, and returns
                            // "SM300".
                            var lastIndex = result.IndexOf(" ", startIndex + 1);
                            if(lastIndex != -1) {
                                returnString = result.Substring(startIndex, lastIndex - startIndex);
                            }
                        }
                    }

                    return returnString;
                }
                catch (Exception)
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Reads the last polled state without locking; before the first DATA poll StateCode is 0,
        /// which is not in BusyStates.
        /// </summary>
        public bool IsBusy => BusyStates.Contains((CCNetState)StateCode);
        
        /// <summary>
        /// Sets IsTerminate before closing the port but does not wait for WorkCycle to exit. Errors
        /// while closing are logged, not thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                IsTerminate = true;
                if (Port != null)
                {
                    if (Port.IsOpen)
                    {
                        Port.Close();
                    }
                    Port.Dispose();
                }
            }
            catch (Exception exc)
            {
                Logs.Trace(exc, TraceCategoryEnum.INFO);
            }
        }

        public void AddTaskToReboot()
        {
            RebootRequired = true;
        }

        /// <summary>
        /// Steps in order: stop polling, drain the port, enter update mode (two attempts), send
        /// sub-command 0, then send sub-command 1 and require 0x08. After that it downloads the
        /// segments, waits 5 s, sends sub-command 3, waits 10 s and requires 0xE0. Any exception,
        /// including the specific ones below, is replaced by one generic FirmwareException.
        /// </summary>
        public void MakeUpdate(List<Firmware.DataSegment> dataSegments)
        {
            DataSegments = dataSegments;
            int tries = 0;

            bool IsPrepared = false;
            bool IsCorrectBlockSize = false;

            FirmwareUpdating = true;

            Thread.Sleep(1000);

            try
            {
                if (!Port.IsOpen)
                {
                    Port.Open();
                }

                // Pending bytes are discarded so that an old poll reply is not read as the update
                // answer.
                if (Port.BytesToRead > 0)
                {
                    byte[] unnecessary = new byte[256 + Port.BytesToRead];
                    Port.Read(unnecessary, 0, Port.BytesToRead);
                }

                // Its result is ignored. With nothing pending it waits about 4.5 s before
                // returning.
                ReadAnswer_ForUpdate();

                // The post-increment check allows two attempts.
                while (tries++ < 2)
                {
                    SendCommand(CCNetCommand.UPDATE);
                    Thread.Sleep(1000);

                    if (ReadAnswer_ForUpdate() && buffer[3] == 0x00)
                    {
                        IsPrepared = true;
                        break;
                    }
                }
                if (!IsPrepared) throw new Firmware.FirmwareException("Не удалось перевести валидатор в режим обновления");

                var subCommand = new byte[1] { 0 };
                SendCommand(CCNetCommand.UPDATE, subCommand);
                Thread.Sleep(50);

                // After sub-command 0, byte 3 may be 0x00 or 0xE0; an invalid frame or any other
                // value aborts the update.
                if (!ReadAnswer_ForUpdate() || (buffer[3] != 0x00 && buffer[3] != 0xE0))
                {
                    throw new Firmware.FirmwareException("Не удалось определить состояние валидатора в режиме обновления");
                }

                subCommand[0] = 1;

                SendCommand(CCNetCommand.UPDATE, subCommand);
                Thread.Sleep(50);

                if (ReadAnswer_ForUpdate() && buffer[3] == 0x08)
                {
                    IsCorrectBlockSize = true;
                }

                if (!IsCorrectBlockSize) throw new Firmware.FirmwareException("Некорректный размер блока данных в валидаторе");

                // DownloadFirmWare catches its own segment failures, so the exit step below runs
                // either way and the outcome stays in IsSuccessDownload.
                DownloadFirmWare();

                Thread.Sleep(TimeSpan.FromSeconds(5));

                subCommand[0] = 3;
                SendCommand(CCNetCommand.UPDATE, subCommand);

                Thread.Sleep(TimeSpan.FromSeconds(10));

                var Result = ReadAnswer_ForUpdate();

                // Exiting update mode counts only when a valid frame with byte 3 equal to 0xE0
                // arrives within the read wait.
                if (!Result || buffer[3] != 0xE0)
                {
                    throw new Firmware.FirmwareException("Ошибка при выходе из режима обновления валидатора");
                }
            }
            catch (Exception)
            {
                // Callers see only this message, whichever step failed.
                throw new Firmware.FirmwareException("Неизвестная ошибка прошивки валидатора");
            }
            finally
            {
                // Polling resumes whatever the outcome.
                FirmwareUpdating = false;
            }
        }



        #region коммуникация с валидатором
        /// <summary>
        /// Builds the frame with CommandBuilder, passing data only when it is non-empty, writes it,
        /// and then sleeps for cmd.GetTimeout() so the reply can arrive before the next read.
        /// Errors never propagate and are logged only while the port is open, so a failed send
        /// shows up as NO_ANSWER on the next read.
        /// </summary>
        private void SendCommand(CCNetCommand cmd, byte[] data)
        {
            try
            {
                var command = data.Length != 0 ? CommandBuilder.GetCommand(cmd, data) : CommandBuilder.GetCommand(cmd);
                Port.Write(command, 0, command.Length);

                Thread.Sleep(cmd.GetTimeout());
            }
            catch (Exception exc)
            {
                if(Port.IsOpen)
                {
                    Logs.Trace("CCNetDevice.SendCommand(byte[] command)", exc, TraceCategoryEnum.INFO);
                }
            }
        }

        /// <summary>
        /// Sends the command with no data bytes.
        /// </summary>
        private void SendCommand(CCNetCommand cmd)
        {
            SendCommand(cmd, new byte[0]);
        }

        /// <summary>
        /// Does not wait; it reads only the bytes already buffered and relies on the delay in
        /// SendCommand. Response is cleared first, so afterwards it holds only a frame validated in
        /// this call.
        /// </summary>
        private ResponseType ReadResponse()
        {
            Response = null;
            var respType = ResponseType.NO_ANSWER;
            try
            {
                if (Port.BytesToRead > 0)
                {
                    var buffer = new byte[Port.BytesToRead];
                    Port.Read(buffer, 0, buffer.Length);

                    // All buffered bytes are treated as one frame, so two frames together or a
                    // partial frame fail the length check.
                    if (ReponseIsValid(buffer))
                    {
                        Response = buffer;

                        // Byte 3 decides the class: 0 is ACK, 0xFF is NACK, 0x30 is WRONG_COMMAND,
                        // and any other value is DATA carrying a state.
                        switch (buffer[3])
                        {
                            case 0:
                                respType = ResponseType.ACK;
                                break;

                            case 0xFF:
                                respType = ResponseType.NACK;
                                break;

                            case 0x30:
                                respType = ResponseType.WRONG_COMMAND;
                                Logs.Trace("CCNetDevice.ReadResponse(). WRONG_COMMAND", TraceCategoryEnum.INFO);
                                break;

                            default:
                                respType = ResponseType.DATA;
                                break;
                        }
                    }
                    else
                    {
                        respType = ResponseType.WRONG_CRC;
                        Logs.Trace("CCNetDevice.ReadResponse(). WRONG_CRC", TraceCategoryEnum.INFO);
                    }
                }
            }
            catch (Exception exc)
            {
                if(Port.IsOpen)
                {
                    Logs.Trace("CCNetDevice.ReadResponse()", exc, TraceCategoryEnum.INFO);
                }
            }
            return respType;
        }

        /// <summary>
        /// Rejects buffers under 6 bytes or whose byte 2 differs from the real length. It then
        /// compares the CRC of all but the last two bytes with those bytes, high byte first.
        /// Example: a 6-byte frame needs byte 2 equal to 6 and its CRC in bytes 4 and 5.
        /// </summary>
        private bool ReponseIsValid(byte[] buffer)
        {
            if (buffer == null || buffer.Length < 6) return false;

            if (buffer[2] != buffer.Length) return false;

            byte crcLo;
            byte crcHi;
            var data = buffer.Take(buffer.Length - 2).ToArray();

            CRCCalculator.Calculate(data, out crcHi, out crcLo);

            return (buffer[buffer.Length - 2] == crcHi && buffer[buffer.Length - 1] == crcLo);
        }

        /// <summary>
        /// Looks up SubStateCode through CurrencyTable and logs the result; a return of 0 means no
        /// nominal was found.
        /// </summary>
        private int GetNominal(out bool isCoin)
        {
            var nominal = CurrencyTable.GetNominal(SubStateCode, out isCoin);
            if (nominal == 0)
            {
                Logs.Trace("CCNetDevice.ReadResponse(). STACKED Nominal == 0", TraceCategoryEnum.INFO);
            }
            else
            {
                Logs.Trace($"CCNetDevice.ReadResponse(). STACKED {(isCoin ? "Coin" : "Banknote")} Nominal == {nominal}", TraceCategoryEnum.INFO);
            }
            return nominal;
        }

        /// <summary>
        /// Used for ESCROW, where the coin flag is not needed.
        /// </summary>
        private int GetNominal()
        {
            return GetNominal(out var isCoin);
        }
        #endregion

        #region работа с полем "состояние валидатора"
        /// <summary>
        /// Raises OnChangeStatus only when the mapped status differs from the last one, so a state
        /// repeated over many polls is reported once.
        /// </summary>
        private void SetBillAcceptorState(byte state)
        {
            var bas = Convert(state);
            if (_state != bas)
            {
                _state = bas;
                OnChangeStatus?.Invoke(_state);
            }
        }

        /// <summary>
        /// The decimal codes match CCNetState values: 27 is 0x1B DEVICE_BUSY, 65 to 69 are 0x41 to
        /// 0x45, and 71 is 0x47 FAILURE. PAUSE (0x46) and every other code, including all
        /// bill-handling states, map to Regular.
        /// </summary>
        private BillAcceptorStateEnum Convert(byte state)
        {
            switch (state)
            {
                case 27: return BillAcceptorStateEnum.UnitDisabled;
                case 65: return BillAcceptorStateEnum.CasseteFull;
                case 66: return BillAcceptorStateEnum.CasseteOut;
                case 67: return BillAcceptorStateEnum.BillValidatorJammed;
                case 68: return BillAcceptorStateEnum.CassetteJammed;
                case 71: return BillAcceptorStateEnum.UnknownError;
                case 69: return BillAcceptorStateEnum.Fishing;
                default: return BillAcceptorStateEnum.Regular;
            }
        }
        #endregion

        #region вспомогательные методы для прошивки валидатора

        private static object locker = new object();

        /// <summary>
        /// Ожидаем чтобы приемный буфер валидатора был заполнен хотя бы на 6 байт
        /// Записываем принятые байты
        /// Проверяем полученные байты на валидность и возвращаем результат
        /// </summary>
        /// <returns></returns>
        private bool ReadAnswer_ForUpdate()
        {
            // Gives up on the 6-byte minimum after 301 sleeps of 15 ms, about 4.5 s; any bytes
            // present then are still read and checked. Callers read buffer[3] only after a true
            // return, and any exception yields false.
            buffer = null;

            try
            {
                var waitCount = 0;
                while (Port.BytesToRead < 6)
                {
                    Thread.Sleep(15);
                    waitCount++;

                    if (waitCount > 300)
                    {
                        break;
                    }
                }

                if (Port.BytesToRead > 0)
                {
                    buffer = new byte[Port.BytesToRead];
                    Port.Read(buffer, 0, buffer.Length);

                    if (ReponseIsValid(buffer))
                    {
                        return true;
                    } 
                }
            } 
            catch (Exception) { } 

            return false;
        }

        /// <summary>
        /// Sends each segment as one frame: a fixed 7-byte prefix, a 3-byte address (0,
        /// MiddleOffset, HiOffset), the segment data, and then the CRC added by Hex.AddCRC.
        /// </summary>
        private void DownloadFirmWare()
        {
            byte[] command = new byte[] { 0x02, 0x03, 0x00, 0x50, 0x02, 0x01, 0x0C };
            byte[] addr = null;
            byte[] block = null;
            
            var count = DataSegments.Count;
            bool isFlashSector = false;

            for (int i = 0; i < count; i++)
            {
                var dataSegment = DataSegments[i];

                block = dataSegment.GetData();
                // The casts keep only the low 8 bits of each offset.
                addr = new byte[] { /*index*/0x00, (byte)dataSegment.MiddleOffset, (byte)dataSegment.HiOffset };

                // полная команда со всеми данными
                byte[] cmd = (((command.Concat(addr)).Concat(block))).ToArray();

                // итоговый массив со всеми данными и crc
                block = CCNet.Firmware.Hex.AddCRC(cmd);

                // Segments at offsets (0xD0, 0x00) and (0xB0, 0x01) wait 20 s before the reply is
                // read; all others wait 50 ms.
                if ((dataSegment.MiddleOffset == 0xD0) && (dataSegment.HiOffset == 0x00)
                   || (dataSegment.MiddleOffset == 0xB0) && (dataSegment.HiOffset == 0x01))
                {
                    isFlashSector = true;
                }
                else
                {
                    isFlashSector = false;
                }

                try
                {
                    Port.Write(block, 0, block.Length);

                    if (isFlashSector)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(20));
                    }
                    else
                    {
                        Thread.Sleep(50);
                    }

                    // Each segment must be confirmed with byte 3 equal to 0xE0, and only
                    // confirmation of the last one sets IsSuccessDownload to true.
                    if (ReadAnswer_ForUpdate() && buffer[3] == 0xE0)
                    {
                        if (i == count - 1)
                        { 
                            IsSuccessDownload = true;
                        }
                        continue;
                    }
                    else
                    {
                        throw new Firmware.FirmwareException("Ошибка записи блока " + CCNet.Firmware.Hex.ByteToHex(addr));
                    }
                }
                catch
                {
                    // The exception thrown for a bad reply is caught here too, so any failure
                    // stops the loop with IsSuccessDownload false instead of reaching MakeUpdate.
                    IsSuccessDownload = false;
                    break;
                }
            }
        }

        #endregion

    }
}
