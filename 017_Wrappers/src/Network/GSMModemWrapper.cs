/*
 * Drives a GSM modem over a serial port with AT commands and parses the text replies. Each
 * command-sending operation creates its own SerialPort through GetSerialPort and opens it. It then
 * writes through SendATCommand, or writes directly for USSD and SMS text, waits with fixed sleeps,
 * reads via ReadAnswer or ReadUSSDAnswer, and closes the port in a finally block, so no port stays
 * open between calls. ReadAnswer stores each reply it reads in LastAnswer, and GetProvider keeps
 * its raw reply in ProviderName. Most failures are logged and turned into a default return value.
 */
namespace Network
{
    using Helpers.Converters;
    using Helpers.Tracing;
    using System;
    using System.IO.Ports;
    using System.Threading;
    using System.Text;

    public class GSMModemWrapper
    {
        const byte END_SIGNAL = 13; //The <CR> character is hex value 0x0D

        #region Properties

        /// <summary>
        /// Set once by the constructor and used for every port GetSerialPort builds; CheckPort
        /// ignores it and tests the name passed in.
        /// </summary>
        private string PortName { get; set; }

        /// <summary>
        /// Overwritten by every ReadAnswer call, so it holds the raw text of the most recent reply
        /// from any method; USSD replies are not stored here.
        /// </summary>
        public string LastAnswer
        {
            get;
            private set;
        }

        /// <summary>
        /// Holds the lowercased raw reply to the last GetProvider query, not a parsed name; it
        /// stays null until GetProvider has read a reply.
        /// </summary>
        public string ProviderName
        {
            get;
            private set;
        }

        #endregion

        public GSMModemWrapper(string portName)
        {
            this.PortName = portName;
        }

        /// <summary>
        /// Only checks that the port can be opened with default settings. Nothing is sent, and the
        /// port is closed again in every case.
        /// </summary>
        public bool CheckPort(string portName)
        {
            SerialPort port = new SerialPort(portName);
            try
            {
                port.Open();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                CloseSerialPort(port);
            }
        }

        /// <summary>
        /// Sends a bare AT by passing an empty command, and counts any non-empty reply as alive
        /// without checking for OK. Errors are logged and give false.
        /// </summary>
        public bool Ping()
        {
            SerialPort port = GetSerialPort();
            try
            {
                port.Open();
                SendATCommand("", port);
                return !String.IsNullOrEmpty(ReadAnswer(port));
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }
            return false;
        }

        /// <summary>
        /// The return value and the name are decided separately. The result is true when the reply
        /// contains OK. modemName keeps its default unless the text between the command echo (or
        /// the first line break) and OK can be cut out. Example: a reply of AT+GMM, a line break,
        /// X100, a line break, then OK starts after +GMM (step 4 is its length), ends at OK, and
        /// trims to X100.
        /// </summary>
        public bool ItsYou(out string modemName)
        {
            SerialPort port = GetSerialPort();
            bool result = false;
            modemName = "Unknown Modem";
            try
            {
                port.Open();
                SendATCommand("+GMM", port);
                string res = ReadAnswer(port);
                if (!String.IsNullOrEmpty(res) && res.Contains("OK"))
                    result = true;

                try
                {
                    if (!String.IsNullOrEmpty(res))
                    {
                        int step = 4;

                        int begin_pos = res.IndexOf("+GMM");

                        // Without an echo of the command, the name is taken from the first line
                        // break onward, so step is 0 and the line break itself is removed by Trim.
                        if (begin_pos == -1)
                        {
                            begin_pos = res.IndexOf(Environment.NewLine);
                            step = 0;
                        }

                        int end_pos = res.IndexOf("OK");

                        if (begin_pos != -1 && end_pos != -1)
                        {
                            begin_pos += step;
                            // Skips the cut when OK appears before the start point, which would
                            // otherwise give a negative Substring length.
                            if (end_pos > begin_pos)
                                modemName = res.Substring(begin_pos, end_pos - begin_pos).Trim();
                        }
                    }
                }
                catch(Exception ex)
                {
                    Logs.Trace(ex, TraceCategoryEnum.Error);
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }
            return result;
        }

        /// <summary>
        /// Waits 100 ms before reading; success is decided only by an OK in the reply.
        /// </summary>
        public bool Reset()
        {
            SerialPort port = GetSerialPort();
            try
            {
                port.Open();
                SendATCommand("+CFUN=1,1", port);
                Thread.Sleep(100);
                return ReadAnswer(port).Contains("OK");
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }
            return false;
        }

        /// <summary>
        /// Returns NoResponse when the reply is empty or an exception occurs, and
        /// UnrecognizedResponse when the reply cannot be parsed. Otherwise it casts the single
        /// digit after the first comma following +CREG to GSMStateEnum.
        /// </summary>
        public Types.GSMStateEnum GetGSMState()
        {
            SerialPort port = GetSerialPort();
            try
            {
                port.Open();
                SendATCommand("+CREG?", port);
                Thread.Sleep(100);

                string answer = ReadAnswer(port);
                if (!String.IsNullOrEmpty(answer))
                {
                    // Spaces are removed so the digit directly follows the comma. Example: +CREG:
                    // 0,1 becomes +CREG:0,1, the comma after the first +CREG is found, and 1 is
                    // cast to the enum. An echoed AT+CREG? also matches +CREG, but it has no
                    // comma, so the search still lands on the reply's comma.
                    answer = answer.Trim().Replace(" ", "");

                    if (answer.Contains("+CREG"))
                    {
                        int start = answer.IndexOf("+CREG");
                        if (start != -1)
                        {
                            start = answer.IndexOf(",", start);
                            if (start != -1)
                            {
                                // Only one character is read, so a two-digit state would be cut to
                                // its first digit. A comma at the very end throws here, outside
                                // the inner try, and ends as NoResponse through the outer catch.
                                char stateChar = answer[start + 1];

                                try
                                {
                                    int state = Int32.Parse(stateChar.ToString());
                                    // Any digit is cast, whether or not GSMStateEnum defines a
                                    // member for it.
                                    return (Types.GSMStateEnum)state;
                                }
                                catch
                                {
                                    return Types.GSMStateEnum.UnrecognizedResponse;
                                }
                            }
                            else
                                return Types.GSMStateEnum.UnrecognizedResponse;
                        }
                        else
                            return Types.GSMStateEnum.UnrecognizedResponse;
                    }
                    else
                        return Types.GSMStateEnum.UnrecognizedResponse;
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }

            return Types.GSMStateEnum.NoResponse;
        }

        /// <summary>
        /// The reply is lowercased and stripped of line breaks, the AT echo, OK and the +CSQ
        /// prefix, so only the values are left for DecimalParser.Parse. percent stays 0 whenever
        /// parsing fails.
        /// </summary>
        public Types.SignalLevelEnum GetSignalLevel(out double percent)
        {
            // The entry with colon and space must come before the bare +CSQ, so the colon and
            // space are removed together with the prefix instead of being left behind.
            string[] SEARCH_TEXT = { "\r", "\n", "AT", "OK", "+CSQ: ", "+CSQ" };

            string answer = string.Empty;
            percent = 0;
            SerialPort port = GetSerialPort();
            try
            {
                port.Open();
                SendATCommand("+CSQ", port);
                Thread.Sleep(500);

                answer = ReadAnswer(port).ToLower();
                
                try
                {
                    foreach (string st in SEARCH_TEXT)
                    {
                        answer = answer.Replace(st.ToLower(), string.Empty);
                    }

                    decimal num = DecimalParser.Parse(answer);

                    // A value of 99 gives 0 percent; any other value is scaled by 3.22, truncated
                    // and capped at 100. Example: 20 gives 64.4, truncated to 64; 31 gives 99.82,
                    // truncated to 99; 32 would give 103.04 and is clamped to 100.
                    percent = num == 99 ? 0 : Math.Truncate((double)(num * (decimal)3.22));
                    if (percent > 100)
                        percent = 100;

                    // Bands are five steps wide up to 25, then 25 to below 32 counts as Great. 99
                    // counts as Empty, while negative values and 32 up to 98 give Undefined.
                    if ((num >= 0 && num < 5) || num == 99)
                        return Types.SignalLevelEnum.Empty;
                    else if (num >= 5 && num < 10)
                        return Types.SignalLevelEnum.Lowest;
                    else if (num >= 10 && num < 15)
                        return Types.SignalLevelEnum.Low;
                    else if (num >= 15 && num < 20)
                        return Types.SignalLevelEnum.Medium;
                    else if (num >= 20 && num < 25)
                        return Types.SignalLevelEnum.Good;
                    else if (num >= 25 && num < 32)
                        return Types.SignalLevelEnum.Great;
                    else
                        return Types.SignalLevelEnum.Undefined;
                }
                catch (Exception ex)
                {
                    Logs.Trace(ex, TraceCategoryEnum.Error);
                    return Types.SignalLevelEnum.Undefined;
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }
            return Types.SignalLevelEnum.Undefined;
        }

        /// <summary>
        /// The reply is not parsed here: the whole lowercased text goes to
        /// ProviderNameRepository.GetProviderByName, and Undefined is returned only after an
        /// exception.
        /// </summary>
        public Types.CellularProviderEnum GetProvider()
        {
            SerialPort port = GetSerialPort();
            Types.CellularProviderEnum provider = Types.CellularProviderEnum.Undefined;

            try
            {
                port.Open();
                SendATCommand("+COPS?", port);
                Thread.Sleep(100);

                ProviderName = ReadAnswer(port).ToLower();

                return Repositories.ProviderNameRepository.GetProviderByName(ProviderName);
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }
            return provider;
        }

        /// <summary>
        /// Reads the ^SMONC reply and splits the fields after its prefix at commas: MCC, MNC, LAC
        /// in hex, cell ID in hex, one skipped field, then channel. Example: ^smonc:
        /// 001,02,00ff,0a0b,7,55, followed by more fields gives MCC 1, MNC 2, LAC 255, cell ID 2571
        /// and channel 55. Returns true only when both cell ID and LAC are non-zero.
        /// </summary>
        public bool GetCellInformation(out long cellID, out long channel, out long LAC, out long MCC, out long MNC)
        {
            SerialPort port = null;

            cellID = channel = LAC = MCC = MNC = 0;
            try
            {
                port = GetSerialPort();
                port.Open();
                SendATCommand("^SMONC", port);
                // Waits a full second before reading, longer than the other queries.
                Thread.Sleep(1000);

                string answer = ReadAnswer(port).ToLower();
                string startString = "^smonc:";
                int start = answer.IndexOf(startString);
                if (start != -1)
                {
                    start += startString.Length;
                    answer = answer.Substring(start, answer.Length - start);
                    answer = answer.Trim();

                    int numbersStart = 0;
                    // Each field ends at the next comma. A missing comma makes IndexOf return -1
                    // and Substring throw, which the outer catch logs before returning false.
                    int numbersEnd = answer.IndexOf(",");
                    string mCode = answer.Substring(numbersStart, numbersEnd - numbersStart);

                    numbersStart = numbersEnd + 1;
                    numbersEnd = answer.IndexOf(",", numbersStart);
                    string mncode = answer.Substring(numbersStart, numbersEnd - numbersStart);

                    numbersStart = numbersEnd + 1;
                    numbersEnd = answer.IndexOf(",", numbersStart);
                    string lac = answer.Substring(numbersStart, numbersEnd - numbersStart);

                    numbersStart = numbersEnd + 1;
                    numbersEnd = answer.IndexOf(",", numbersStart);
                    string cellIDString = answer.Substring(numbersStart, numbersEnd - numbersStart);

                    // Steps over the field after the cell ID, so the channel is taken from the
                    // sixth field, which also needs a comma after it.
                    numbersStart = numbersEnd + 1;
                    numbersStart = answer.IndexOf(",", numbersStart) + 1;
                    numbersEnd = answer.IndexOf(",", numbersStart);
                    string chnl = answer.Substring(numbersStart, numbersEnd - numbersStart);

                    // Conversions run in this order and write the out values directly, so if one
                    // throws, the values converted before it keep their results while the rest
                    // stay 0.
                    cellID = Convert.ToInt64(cellIDString, 16);
                    channel = Convert.ToInt64(chnl, 10);
                    LAC = Convert.ToInt64(lac, 16);
                    MCC = Convert.ToInt64(mCode, 10);
                    MNC = Convert.ToInt64(mncode, 10);

                    return cellID != 0 && LAC != 0;
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }
            return false;
        }

        /// <summary>
        /// Returns the unparsed reply to the network list query after a fixed 100 ms wait, or an
        /// empty string on error.
        /// </summary>
        public string GetNetworks()
        {
            SerialPort port = null;
            try
            {
                port = GetSerialPort();
                port.Open();                
                SendATCommand("+COPS=?", port);
                Thread.Sleep(100);
                return ReadAnswer(port);
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }
            return string.Empty;
        }

        /// <summary>
        /// The dial string is written directly rather than through SendATCommand because it carries
        /// its own AT prefix and a quoted number ended by a semicolon; the CR follows 20 ms later.
        /// ReadUSSDAnswer may return exception text, and that text then comes back as the result.
        /// </summary>
        public string USSD(string numberToDial)
        {
            SerialPort port = GetSerialPort();
            try
            {
                port.Open();

                string number = "ATD\"" + numberToDial + "\";";

                port.Write(number);

                Thread.Sleep(20);
                port.BaseStream.WriteByte(END_SIGNAL);

                return ReadUSSDAnswer(port);
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }
            return String.Empty;
        }

        /// <summary>
        /// Runs the full setup sequence for every phone number, and each step needs an OK before
        /// the next: +CSMS=0, text mode, indicator settings, then +CMGS with the number. The text
        /// is written only after a &gt; prompt arrives, followed by the END_SIGN byte. Returns true
        /// only when the last number succeeded and no earlier one failed; an empty phones array or
        /// a failure to open the port returns false.
        /// </summary>
        public bool SendSMS(string text, string[] phones)
        {
            string res = String.Empty;
            bool result = false;
            bool anyFailed = false;

            byte[] END_SIGN = {26}; 

            SerialPort port = GetSerialPort();
            try
            {
                port.Open();
                foreach (string phoneNumber in phones)
                {
                    // Reset for each number, so a failed setup step, which just falls through to
                    // the check at the end of the loop, marks this number as failed.
                    result = false;
                    SendATCommand("+CSMS=0", port);
                    Thread.Sleep(200);

                    res = ReadAnswer(port);
                    Thread.Sleep(20);

                    if (res.Contains("OK"))
                    {
                        //Определяем текстовый формат сообщения (PDU-формат по умолчанию)
                        SendATCommand("+CMGF=1", port);
                        Thread.Sleep(100);

                        res = ReadAnswer(port);
                        Thread.Sleep(20);

                        if (res.Contains("OK"))
                        {
                            //Отключение индикаторов CNMI
                            SendATCommand("+CNMI=0,0,0,0,1", port);
                            Thread.Sleep(200);

                            res = ReadAnswer(port);
                            Thread.Sleep(20);

                            if (res.Contains("OK"))
                            {
                                SendATCommand("+CMGS=" + phoneNumber, port);
                                Thread.Sleep(500);

                                res = ReadAnswer(port);
                                Thread.Sleep(20);

                                // Up to 20 further reads about 200 ms apart wait for the > prompt.
                                // An OK without a prompt stops the waiting early, and the number
                                // is then counted as failed.
                                int x = 20;

                                while (!res.Contains(">") && x > 0)
                                {
                                    res = ReadAnswer(port);
                                    Thread.Sleep(200);
                                    x--;

                                    if (res.Contains("OK"))
                                        break;
                                }

                                if (!res.Contains(">"))
                                {
                                    anyFailed = true;
                                    // continue skips the result check at the end of the loop, so
                                    // anyFailed is set here directly.
                                    continue;
                                }

                                port.Write(text);
                                port.Write(END_SIGN, 0, END_SIGN.Length);

                                Thread.Sleep(200);

                                res = ReadAnswer(port);
                                Thread.Sleep(20);

                                // ERROR anywhere in the reply decides failure; otherwise OK or an
                                // echo of the text counts as sent.
                                if (res.Contains("ERROR"))
                                    result = false;
                                else
                                    if (res.Contains("OK") || res.Contains(text))
                                        result = true;
                                    else
                                        result = false;

                                Thread.Sleep(500);
                            }
                        }
                    }
                    if (!result) anyFailed = true;
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            finally
            {
                CloseSerialPort(port);
            }

            return result && !anyFailed;
        }

        #region Privates

        /// <summary>
        /// Builds a fresh, unopened port on every call; the caller owns it and passes it to
        /// CloseSerialPort in its finally block.
        /// </summary>
        private SerialPort GetSerialPort()
        {
            return new SerialPort(PortName)
            {
                Parity = Parity.None,
                BaudRate = 9600,
                RtsEnable = true,
            };
        }

        /// <summary>
        /// Accepts null, which happens when building the port throws in methods that start with
        /// port = null. If Close throws, Dispose is still attempted.
        /// </summary>
        private void CloseSerialPort(SerialPort port)
        {
            try
            {
                if (port != null)
                {
                    port.Close();
                    port.Dispose();
                }
            }
            catch
            {
                try
                {
                    port.Dispose();
                }
                catch (Exception ex)
                {
                    Logs.Trace(ex, TraceCategoryEnum.Error);
                }
            }
        }

        /// <summary>
        /// Writes AT, the command and a CR as three separate writes with short pauses, then waits
        /// 50 ms, so an empty command sends a bare AT. Nothing is read here, so every caller
        /// follows with its own read.
        /// </summary>
        private void SendATCommand(string ATCommand, SerialPort port)
        {
            if (port != null)
            {
                port.Write("AT");
                Thread.Sleep(20);
                port.Write(ATCommand);
                Thread.Sleep(20);
                port.BaseStream.WriteByte(END_SIGNAL);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Polls every 50 ms until data has arrived and the byte count stayed the same between two
        /// polls, or until 3 seconds have passed, then reads whatever is buffered. Example: counts
        /// of 0, 12 and 12 end the loop after the second poll, and 12 bytes are read. With no data
        /// at all the loop times out and an empty string is returned.
        /// </summary>
        private string ReadAnswer(SerialPort port)
        {
            if (port != null)
            {
                DateTime startReadTime = DateTime.Now;
                int start = port.BytesToRead;
                while (port.BytesToRead == 0 || start != port.BytesToRead)
                {
                    start = port.BytesToRead;
                    Thread.Sleep(50);
                    if (DateTime.Now.Subtract(startReadTime) > TimeSpan.FromSeconds(3))
                        break; //без ответа
                }

                int num = port.BytesToRead;
                byte[] bytes = new byte[num];
                port.Read(bytes, 0, num);
                // Bytes are decoded with the system default code page, and the text is also kept
                // in LastAnswer.
                LastAnswer = Encoding.Default.GetString(bytes);
                return LastAnswer;
            }

            return String.Empty;
        }

        /// <summary>
        /// Gathers uppercased text every 500 ms for up to 20 seconds and stops early once a +CUSD:
        /// line has both an opening and a closing quote after it. The quote check runs only from
        /// the iteration after +CUSD: is first seen, because the flag is set after the check.
        /// Exceptions are returned as text starting with Exception: instead of being logged.
        /// </summary>
        private string ReadUSSDAnswer(SerialPort sp)
        {
            string recievedData = string.Empty;
            int timeoutSeconds = 20;
            DateTime startReadTime = DateTime.Now;

            bool isCUSDStart = false;
            try
            {
                while (true)
                {
                    if (DateTime.Now.Subtract(startReadTime) > TimeSpan.FromSeconds(timeoutSeconds))
                        break;

                    if (sp.BytesToRead != 0)
                        recievedData += sp.ReadExisting().ToUpper();

                    if (isCUSDStart)
                    {
                        int startPos = recievedData.IndexOf("+CUSD:");
                        // The search starts at +CUSD:, so quotes in earlier output, such as the
                        // echoed dial string, are not counted.
                        int firstQuote = recievedData.IndexOf("\"", startPos);
                        if (firstQuote != -1)
                        {
                            if (recievedData.IndexOf("\"", firstQuote + 1) != -1)
                                break;
                        }
                    }

                    if (recievedData.Contains("+CUSD:"))
                        isCUSDStart = true;

                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                recievedData = string.Format("Exception: {0}", ex.Message);
            }
            return recievedData;
        }

        #endregion
    }
}
