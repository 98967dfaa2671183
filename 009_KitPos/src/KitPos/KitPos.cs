/*
 * Drives a cashless payment terminal over a serial port and relays the terminal's network traffic
 * to a remote server over TCP. WorkCycle runs on its own thread: it polls the port, splits the
 * received bytes into framed answers, passes each one to a handler and then asks for STATE?.
 * StartAccept and StopAccept are called from other threads and share the port, the command counter
 * and the state with WorkCycle through the static lock. Activation opens the port, sends the time
 * and credentials, then a session command with the sum. The terminal then asks, through SetValue
 * and the Server* requests, for a TCP connection that this class opens, reads and writes for it.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using hardware.Common;
using hardware.Common.CashlessDevice;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using KitPos.Enums;
using KitPos.Helpers;
using Helpers.Tracing;

namespace KitPos
{
    /// <summary>
    /// Управление терминалом оплаты по безналу КИТ POS
    /// </summary>
    public class KitPos : ICashlessDevice, IDisposable
    {
        /// <summary>
        /// Последнее время активации безнала для защиты от дребезга
        /// </summary>
        private static DateTime LastActivateTime = DateTime.Now.AddSeconds(-5);

        /// <summary>
        /// Кодировка передаваемых данных
        /// </summary>
        private static readonly Encoding Enc = Encoding.UTF8;

        /// <summary>
        /// Номер последней команды
        /// </summary>
        private byte CommandNumber = 0;

        /// <summary>
        /// Пришедшие байты ответа обработанные не полностью
        /// </summary>
        private byte[] AnswerBytes = new byte[0];

        /// <summary>
        /// Порт, на котором висит ридер
        /// </summary>
        private SerialPort Port;

        /// <summary>
        /// Строка логина
        /// </summary>
        private string Login;

        /// <summary>
        /// Строка пароля
        /// </summary>
        private string Password;

        /// <summary>
        /// Строка порта, по которому происходит обмен с сервером
        /// </summary>
        private string PortString;

        /// <summary>
        /// Объект TcpClient для работы по TCP
        /// </summary>
        private TcpClient TClient;

        /// <summary>
        /// Текущая сумма платежа
        /// </summary>
        private int PaymentSum = 0;

        /// <summary>
        /// Объект блокировки доступа к функциям управления ридером из разных потоков
        /// </summary>
        private static object Locker = new object();

        /// <summary>
        /// Вызывается функцией WorkCycle при получении NEXT
        /// </summary>
        public event Action<int> SumAccepted;

        /// <summary>
        /// Вызывается при изменении состояния
        /// </summary>
        public event Action<CashlessState> OnChangeState;

        /// <summary>
        /// Возвращает текущее состояние ридера
        /// </summary>
        private CashlessState CState { get; set; }

        /// <summary>
        /// The port is configured here but not opened; Initialize opens it on the first ItsYou or
        /// StartAccept call.
        /// </summary>
        public KitPos(string portName, string login, string password, PortSettings portSettings)
        {
            Login = login;
            Password = password;
            Port = new SerialPort(portName);

            PortSettingsSetter.SetPortSettings(Port, portSettings);
        }

        /// <summary>
        /// Выполняет настройку объект Port и передачу необходимых данных в ридер
        /// </summary>
        private void Initialize()
        {
            // Reopening is needed because a successful payment, ItsYou and Dispose close the port,
            // and SerialWrite sends nothing while it is closed.
            if (!Port.IsOpen) Port.Open();

            // Each of the three SetValue commands takes its own command number and waits 250 ms
            // inside SerialWrite, so Initialize takes at least 750 ms.
            SerialWrite(Command.SetValue, Enc.GetBytes("TIME=" + DateTime.Now.ToString("dd-MM-yy HH:mm:ss")));
            SerialWrite(Command.SetValue, Enc.GetBytes("LOGIN="    + Login));
            SerialWrite(Command.SetValue, Enc.GetBytes("PASSWORD=" + Password));

            // The event is raised here even when the state was already Wait, unlike the other
            // transitions, which fire only on a real change.
            CState = CashlessState.Wait;
            if (OnChangeState != null) OnChangeState(CState);
        }

        /// <summary>
        /// Используется другими классами для получения состояния ридера. 
        /// При false выдается запрет на lock экрана не зависимо от других факторов.
        /// </summary>
        public bool OperationInProgress
        {
            // Only the Payment state counts; Active, where the reader waits for a card, returns
            // false.
            get { return CState == CashlessState.Payment; }
        }

        /// <summary>
        /// Устанавливает связь с ридером, получает модель и проверяет является ли подключенный ридер КитПос
        /// </summary>
        /// <returns>True - если подключенный ридер корректный</returns>
        public bool ItsYou()
        {
            try
            {
                Initialize();

                // Запрос Login?
                SerialWrite(Command.GetValue, Enc.GetBytes("LOGIN?"));
                // The fixed one-second pause gives the terminal time to reply; bytes arriving
                // later stay in AnswerBytes for the next read.
                Thread.Sleep(1000);

                List<CashlessAnswer> aList = ReadAnswers(Port);
                if (aList != null && aList.Any())
                {
                    foreach (CashlessAnswer ans in aList)
                    {
                        // The reader is recognised when an Answer frame echoes the configured
                        // login as UTF-8 text; other frames in the batch are ignored.
                        if (ans.Type == AnswerType.Answer && ans.Data != null && (Enc.GetString(ans.Data) == Login))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace("KitPos.ItsYou() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
            }
            finally
            {
                // The port is closed whatever the outcome, so ItsYou leaves the object in Wait
                // with a closed port, and WorkCycle stays idle until StartAccept reopens it.
                if (Port.IsOpen) Port.Close();
            }

            return false;
        }

        /// <summary>
        /// Возвращает тип ридера
        /// </summary>
        public hardware.Common.Enums.CashlessDeviceModel CashlessModel
        { 
            get { return CashlessDeviceModel.KitPos; }
        }

        /// <summary>
        /// Цикл чтения и обработки входящих сообщений в отдельном потоке
        /// </summary>
        public void WorkCycle()
        {
            // WorkCycle never returns, so it has to run on a thread of its own.
            while (true)
            {
                if (Port.IsOpen)
                {
                    // Reading, dispatching and the STATE? poll run under the same lock as
                    // StartAccept and StopAccept, so commands from those methods cannot be
                    // interleaved with a handler's reply.
                    lock (Locker)
                    {
                        try
                        {
                            List<CashlessAnswer> aList = ReadAnswers(Port);
                            if (aList != null)
                            {
                                foreach (CashlessAnswer ans in aList)
                                {
                                    // Handlers for server requests reply with the request's own
                                    // command number so the terminal can match the reply; answer
                                    // types not listed here are dropped.
                                    switch (ans.Type)
                                    {
                                        case AnswerType.ServerConnect:    ServerConnect(ans);    break; // Подключиться к серверу
                                        case AnswerType.ServerDisconnect: ServerDisconnect(ans); break; // Отключиться от сервера
                                        case AnswerType.ServerRead:       ServerRead(ans);       break; // Читать данные с сервера
                                        case AnswerType.ServerWrite:      ServerWrite(ans);      break; // Писать данные на сервер
                                        case AnswerType.SetValue:         SetValue(ans);         break; // Присылает ridetInfo и запрос транзакции
                                        case AnswerType.Answer:           Answer(ans);           break; // Ответ на запрос
                                    }
                                }
                            }

                            // Периодический запрос STATE?
                            SerialWrite(Command.GetValue, Enc.GetBytes("STATE?"));
                        }
                        catch (Exception ex)
                        {
                            Logs.Trace("KitPos.WorkCycle() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
                        }
                    }
                }
                else
                {
                    // With the port closed, for example after a successful payment, the loop only
                    // sleeps and checks IsOpen once a second.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Включает прослушивание активности по безналу с заданной суммой
        /// </summary>
        /// <param name="activateSum">Сумма для обработки</param>
        public void StartAccept(int activateSum)
        {
            #region А не дребезг ли это?
            // Zero and negative sums are rejected before the debounce check, so they do not move
            // the timer. Because the timestamp is static, the 5-second window is shared by every
            // KitPos instance.
            if (activateSum <= 0)
            {
                Logs.Message("Отбой команды. Некорректная сумма для активации безнала.");
                return;
            }
            else if (LastActivateTime.AddSeconds(5) < DateTime.Now)
            {
                // The timestamp is updated as soon as the debounce passes, even if the state check
                // below then rejects the call; an activation at second 12 blocks further calls
                // until just after second 17.
                LastActivateTime = DateTime.Now;
            }
            else
            {
                Logs.Message("Отбой команды. Слишком частая активация безнала.");
                return;
            }
            #endregion

            lock (Locker)
            {
                // Wait goes on to activation. Active with the same sum returns without resending,
                // and Active with another sum first breaks the session. Payment refuses, so a
                // running payment is not disturbed.
                switch (CState)
                {
                    case CashlessState.Wait: Console.WriteLine("Ридер ожидает команду. Можем активировать"); break;
                    case CashlessState.Active:
                        Console.WriteLine("Ридер уже активирован");
                        if (activateSum != PaymentSum)
                        {
                            Console.WriteLine("Пришла новая сумма. Нужно деактивировать");
                            // StopAccept takes Locker again; a C# lock is reentrant on the same
                            // thread, so this does not deadlock, and its BreakSession moves the
                            // state to Wait before reactivation.
                            StopAccept();
                        }
                        else
                        {
                            Console.WriteLine("Суммы совпадают. Выходим");
                            return;
                        }
                        break;
                    case CashlessState.Payment:
                        Logs.Message("Платеж уже проводится. Отбой команды активации.");
                        return;
                }
                // Initialize reopens the port if a successful payment closed it and resets the
                // state to Wait before the session command turns it to Active.
                Initialize();
                Logs.Message(string.Format("Активируем ридер на прием {0} руб.", activateSum));

                // Активация безнала на сумму
                byte[] sumBytes = new byte[] { (byte)((activateSum) & 0xFF), (byte)((activateSum) >> 8) };
                // The sum travels as two little-endian bytes: 300 becomes 0x2C, 0x01, and
                // SerialWrite rebuilds PaymentSum as (0x01 << 8) + 0x2C = 300. Only values up to
                // 65535 survive this round trip.
                SerialWrite(Command.StartSession, sumBytes);
            }
        }
        
        /// <summary>
        /// Отключает безнал
        /// </summary>
        public void StopAccept()
        {
            lock (Locker)
            {
                // На самом деле, порт может быть уже закрыт, когда пришел статус неправильной суммы
                if (!Port.IsOpen && CState != CashlessState.Wait)
                {
                    // Nothing can be sent on a closed port, so the state is forced to Wait here;
                    // as a result, the Active branch below is only reached with the port open.
                    CState = CashlessState.Wait;
                    if (OnChangeState != null) OnChangeState(CState);
                }

                switch (CState)
                {
                    case CashlessState.Wait: Console.WriteLine("Ридер уже деактивирован."); break;
                    case CashlessState.Active:
                        Console.WriteLine("Отправляем команду деактивации ридера.");
                        // SerialWrite zeroes PaymentSum and switches to Wait only after the write
                        // succeeds; the extra 250 ms pause adds to the one inside SerialWrite.
                        SerialWrite(Command.BreakSession, null);
                        Thread.Sleep(250);
                        break;
                    // In Payment nothing is sent; the session ends through the terminal's status
                    // codes or its server disconnect request.
                    case CashlessState.Payment: Console.WriteLine("Платеж уже в обработке. Ждем завершения"); break;
                }
            }
        }

        /// <summary>
        /// Прочитать и получить из принятых данных все ответы
        /// </summary>
        /// <param name="serialPort">Порт, из которого лучше данные</param>
        /// <returns>Спиок ответов KitPos</returns>
        private List<CashlessAnswer> ReadAnswers(SerialPort serialPort)
        {
            List<CashlessAnswer> answers = new List<CashlessAnswer>();

            // BytesToRead is sampled once, so only bytes that have already arrived are taken; an
            // empty read still runs the framing loop over leftover bytes.
            byte[] bufBytes = new byte[serialPort.BytesToRead];
            serialPort.Read(bufBytes, 0, bufBytes.Length);

            #region Отладочный вывод

            string str = string.Empty;
            foreach(var b in bufBytes)
                str += " 0x" + b.ToString("X2");

            Logs.Trace("KitPos.ReadPort <<< [" + str + "]", TraceCategoryEnum.SerialPortReadWrite);
            #endregion

            // Unprocessed bytes from earlier calls are kept in AnswerBytes and placed first, so a
            // frame split across reads is completed on a later call.
            AnswerBytes = AnswerBytes.Concat(bufBytes).ToArray();

            // Ответ не может быть короче 6 байт: ":CNSSENUE"
            while (AnswerBytes.Length > 5)
            {
                // Bytes 3 and 4 hold the payload length, little-endian, and 6 framing bytes are
                // added: 0x05, 0x00 gives an 11-byte frame.
                int answerLength = (AnswerBytes[4] << 8) + AnswerBytes[3] + 6;
                if (AnswerBytes.Length >= answerLength)
                {
                    byte[] answerBytes = AnswerBytes.Take(answerLength).ToArray();
                    // A frame whose first or last byte is not the start or stop marker is treated
                    // as misalignment: one byte is dropped and the length is read again from the
                    // next position.
                    if (answerBytes[0] == (byte)StdByte.Start && answerBytes[answerLength - 1] == (byte)StdByte.Stop)
                    {
                        answers.Add(ResponseParser.GetAnswer(answerBytes));
                        AnswerBytes = AnswerBytes.Skip(answerLength).ToArray();
                    }
                    else
                    {
                        AnswerBytes = AnswerBytes.Skip(1).ToArray();
                    }
                }
                else
                {
                    // An incomplete frame stays in AnswerBytes until more bytes arrive.
                    break;
                }
            }

            return answers;
        }

        

        #region Maneger
        /// <summary>
        /// Анализ полученного ответа от устройства
        /// </summary>
        private void Answer(CashlessAnswer cashlesAnswer)
        {
            try
            {
                // Frames without data are ignored.
                if (cashlesAnswer.Data != null)
                {
                    // A single data byte is a status code from the terminal; longer payloads lead
                    // to no action.
                    if (cashlesAnswer.Data.Length == 1) // Код выполнения
                    {
                        State state = (State)cashlesAnswer.Data[0];

                        Console.WriteLine(CState + " - " + state);

                        switch (state)
                        {
                            // WaitData changes nothing, and codes not listed in this switch are
                            // ignored as well.
                            case State.WaitData:
                                break;

                            case State.ConfigError:
                            case State.ConnectionError:
                            case State.PaymentError:
                                // Any of the three errors ends the session locally: the state goes
                                // back to Wait so StartAccept can activate again.
                                if (CState != CashlessState.Wait)
                                {
                                    CState = CashlessState.Wait;
                                    if (OnChangeState != null) OnChangeState(CState);
                                }
                                break;

                            case State.PaymentSuccess:
                                // The event is raised only when a sum was recorded by a
                                // StartSession write; PaymentSum is reset in any case, so a
                                // repeated success code cannot report the sum twice.
                                if (SumAccepted != null && PaymentSum > 0)
                                    SumAccepted(PaymentSum);
                                PaymentSum = 0;
                                // Closing the port stops WorkCycle from reading until StartAccept
                                // reopens it; the state is not changed here and returns to Wait
                                // through ServerDisconnect or through StopAccept on the closed
                                // port.
                                Port.Close();  // Может вызывать проблемы с первой активацией ридера
                                break;
                        }
                    }
                    else // Ответ Сервера
                    {
                        string Answer = Enc.GetString(cashlesAnswer.Data);
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace("KitPos.Answer() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
            }
        }

        /// <summary>
        /// Обработка запроса на подключения к серверу
        /// </summary>
        private void ServerConnect(CashlessAnswer cashlesAnswer)
        {
            // The reply byte stays 0 when anything fails and becomes 1 only after the TCP
            // connection is made.
            byte[] rdata = new byte[1];

            try
            {
                string url = Enc.GetString(cashlesAnswer.Data).Replace("https://", string.Empty);

                // The port comes from the PORT= value stored by SetValue; if no such value has
                // arrived, Parse throws, the exception is logged and the reply reports failure.
                int port = Int32.Parse(PortString);

                // A new client replaces any earlier one held in TClient.
                TClient = new TcpClient();
                TClient.Connect(url, port);

                rdata[0] = 0x01;
            }
            catch (Exception ex)
            {
                Logs.Trace("KitPos.ServerConnect() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
            }

            // Ответ
            SerialWrite(Command.Answer, rdata, cashlesAnswer.Number);
        }

        /// <summary>
        /// Обработка запроса на отключения от сервера
        /// </summary>
        private void ServerDisconnect(CashlessAnswer cashlesAnswer)
        {
            byte[] rdata = new byte[1];
            try
            {
                // If no connection was ever made, TClient is null, the call throws and the reply
                // is 0.
                TClient.Close();

                rdata[0] = 0x01;
            }
            catch (Exception ex)
            {
                Logs.Trace("KitPos.ServerDisconnect() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
            }

            // Ответ
            SerialWrite(Command.Answer, rdata, cashlesAnswer.Number);
            
            // A disconnect from the server ends the session, so the state returns to Wait whatever
            // the reply byte was.
            if (CState != CashlessState.Wait)
            {
                CState = CashlessState.Wait;
                if (OnChangeState != null) OnChangeState(CState);
            }
        }

        /// <summary>
        /// Обработка запроса установки данных из устройства 
        /// </summary>
        private void SetValue(CashlessAnswer cashlesAnswer)
        {
            if (cashlesAnswer.Data != null && cashlesAnswer.Data.Length != 0)
            {
                string st = Enc.GetString(cashlesAnswer.Data);

                // A PORT= value starts a transaction: the port for the following ServerConnect is
                // stored and the state moves to Payment. Other keys are only echoed back.
                if (st.StartsWith("PORT="))
                {
                    // Игнорируем GANMA. Тип работы с нами определяется портом.
                    PortString = st.Replace("PORT=", string.Empty);

                    CState = CashlessState.Payment;
                    if (OnChangeState != null) OnChangeState(CState);
                }
            }
            // Ответ
            SerialWrite(Command.SetValue, cashlesAnswer.Data, cashlesAnswer.Number);
        }

        /// <summary>
        /// Обработка запроса на чтения с сервера
        /// </summary>
        private void ServerRead(CashlessAnswer cashlesAnswer)
        {
            byte[] Data = null;

            try
            {
                // The first two request bytes give the requested byte count, little-endian: 0x00,
                // 0x04 asks for 1024 bytes.
                int count =(cashlesAnswer.Data[1] << 8) + cashlesAnswer.Data[0];

                NetworkStream ns = TClient.GetStream();
                // Each Read may wait up to 30 seconds; a timeout throws, and the reply then
                // carries no data.
                ns.ReadTimeout = 30000;

                Data = new byte[count];
                int offset = 0;
                int read;
                // Read can return fewer bytes than asked for, so the loop goes on until the count
                // is reached or the server closes the stream; in the second case the unread tail
                // stays zero and the full-length array is still sent.
                while (offset < Data.Length && (read = ns.Read(Data, offset, Data.Length - offset)) > 0)
                    offset += read;
            }
            catch (Exception ex)
            {
                // A null payload tells the terminal the read failed.
                Data = null;
                Logs.Trace("KitPos.ServerRead() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
            }

            // Ответ
            SerialWrite(Command.Answer, Data, cashlesAnswer.Number);
        }

        /// <summary>
        /// Обработка запроса на отправку данных на сервер
        /// </summary>
        private void ServerWrite(CashlessAnswer cashlesAnswer)
        {
            // 0 means failure and 1 success, as in the other server handlers.
            byte[] data = new byte[1];

            try
            {
                NetworkStream ns = TClient.GetStream();
                // The whole request payload is written unchanged; a null TClient or payload throws
                // and leads to a 0 reply.
                ns.Write(cashlesAnswer.Data, 0, cashlesAnswer.Data.Length);

                data[0] = 0x01;
            }
            catch (Exception ex)
            {
                Logs.Trace("KitPos.ServerWrite() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
            }

            // Ответ
            SerialWrite(Command.Answer, data, cashlesAnswer.Number);
        }

        #endregion

        /// <summary>
        /// Отправка команды
        /// </summary>
        /// <param name="command">Код команды</param>
        /// <param name="data">Данные к команде</param>
        private void SerialWrite(Command command, byte[] data)
        {
            // The counter wraps from 255 to 0 and is incremented before use, so the first command
            // after construction is number 1.
            if (CommandNumber == 255) 
                CommandNumber = 0;
            else 
                CommandNumber++;

            SerialWrite(command, data, CommandNumber);
        }

        /// <summary>
        /// Отправка команды
        /// </summary>
        /// <param name="command">Код команды</param>
        /// <param name="data">Данные к команде</param>
        /// <param name="commandNumber">Номер команды</param>
        private void SerialWrite(Command command, byte[] data, byte commandNumber)
        {
            try
            {
                // On a closed port nothing is sent and no state changes, but the pause in finally
                // still runs.
                if (Port.IsOpen)
                {
                    byte[] dataForSend = RequestBuilder.GetRequest(command, commandNumber, data);

                    #region Отладочный вывод

                    string str = string.Empty;
                    // A SetValue whose payload starts with PASSWORD= is logged as *** so the
                    // password does not reach the trace.
                    if (command == Command.SetValue && data != null && Enc.GetString(data).StartsWith("PASSWORD="))
                        str = " ***";
                    else
                        foreach(var b in dataForSend)
                            str += " 0x" + b.ToString("X2");

                    Logs.Trace("kitPos.SerialWrite(" + dataForSend.Length + "bytes) >>> [" + str + "]", TraceCategoryEnum.SerialPortReadWrite);
                    #endregion

                    Port.Write(dataForSend, 0, dataForSend.Length);

                    // Установка статуса ридера
                    switch (command)
                    {
                        // These state changes follow a successful Port.Write only; if the write
                        // throws, the catch skips them.
                        case Command.StartSession:
                            // PaymentSum is rebuilt from the two sum bytes that StartAccept sent.
                            PaymentSum = (data[1] << 8) + data[0];
                            if (CState != CashlessState.Active)
                            {
                                CState = CashlessState.Active;
                                if (OnChangeState != null) OnChangeState(CState);
                            }
                            break;

                        case Command.BreakSession:
                            PaymentSum = 0;
                            if (CState != CashlessState.Wait)
                            {
                                CState = CashlessState.Wait;
                                if (OnChangeState != null) OnChangeState(CState);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace("KitPos.SerialWrite() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
            }
            finally
            {
                // Every command, sent or not, is followed by a 250 ms pause, which paces both the
                // terminal and the WorkCycle loop.
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Уничтожение объекта
        /// </summary>
        public void Dispose()
        {
            try
            {
                // StopAccept breaks an active session before the port is closed; it needs Locker,
                // so Dispose waits while WorkCycle holds the lock.
                StopAccept();

                if (Port != null)
                {
                    if (Port.IsOpen) Port.Close();
                    Port.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logs.Trace("KitPos.Dispose() exception:" + ex.Message, TraceCategoryEnum.SerialPortReadWrite);
            }
        }
    }
}
