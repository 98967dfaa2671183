/*
 * Drives a ccTalk coin acceptor over a serial port. The constructor opens the port, GetCoinValues
 * reads a value for each channel, and Init sends the channel mask, disables acceptance and records
 * the event counter. Activate then enables acceptance, and WorkCycle polls buffered events until
 * Deactivate raises MustStop. Every request goes through the private Send, which checks the
 * reply's shape against CDescription and drops its first byte. The client and the lock are static,
 * so all instances share one CCTalkClient; GetCoinValues and Init point its Port at this device,
 * and the other methods use it as it stands.
 */
using Helpers.Tracing;
using hardware.Common.Enums;
using System;
using System.IO.Ports;
using hardware.Common.PortSettings;
using CCTalk.Structs;
using hardware.Common.CoinAcceptors;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

using System.Text;


namespace CCTalk
{
    public abstract class BaseCCTalkDevice : ICoinAcceptor, IDisposable
    {



        #region Data Members

        /// <summary>
        /// Static, so this one lock serialises the polling in WorkCycle and the MustStop change in
        /// Deactivate across every instance.
        /// </summary>
        static object locker;
        /// <summary>
        /// Two bytes sent with PartialEnable by Init; bit id-1 corresponds to channel id, as
        /// GetCoinValues builds it. Subclasses set it, and GetCoinValues replaces it only when
        /// NeedOverrideMask is true.
        /// </summary>
        protected byte[] mInhibitMask;
        /// <summary>
        /// Maps each channel id (1 to 16) to the value computed by GetCoinValues; it is null after
        /// a failed read.
        /// </summary>
        protected Dictionary<int, int> mCoinValues;

        public abstract CoinAcceptorModel CoinAcceptorType { get; }
        public abstract string CoinAcceptor { get; }

        /// <summary>
        /// Maps the sorter path reported in a GetLastStatuses event to a coin value; 0 means no
        /// value, and WorkCycle then raises no event.
        /// </summary>
        protected abstract int GetNominalByChannel(int channel);

        #endregion

        #region static methods

        /// <summary>
        /// Created once by the static constructor and shared by all devices.
        /// </summary>
        public static CCTalkClient Client { get; private set; }

        #endregion

        #region interaction with dll

        protected SerialPort Port { get; set; }

        #endregion

        #region CTalk methods

        static BaseCCTalkDevice()
        {
            locker = new object();
            Client = new CCTalkClient();
        }

        /// <summary>
        /// Opens the port immediately, so a port that cannot be opened makes the constructor throw.
        /// </summary>
        public BaseCCTalkDevice(string portName, PortSettings settings)
        {
            Port = new SerialPort(portName);
            PortSettingsSetter.SetPortSettings(Port, settings);
            Port.Open();
        }

        /// <summary>
        /// Raised from WorkCycle on the polling thread, only with a positive nominal.
        /// </summary>
        public event Action<int> CoinAccepted;

        /// <summary>
        /// Queries GetCoinID for channels 1 through 16 and turns each reply into an int value. A
        /// failed request stores 0 for that channel and makes the method return false, which also
        /// sets mCoinValues to null; an exception has the same effect.
        /// </summary>
        public bool GetCoinValues()
        {
            byte[] aAnswer = null;
            SRequest aRequest = new SRequest((byte)Command.GetCoinID);
            mCoinValues = new Dictionary<int, int>();
            bool result = true;
            int iINhibitMask = 0;
            try
            {
                Client.Port = Port;
                for (byte id = 0x01; id <= 0x10; id++)
                {
                    int val = 0;
                    aRequest.data = new byte[] { id };
                    if (Send(aRequest, out aAnswer))
                    {
                        Encoding.ASCII.GetString(aAnswer, 0, 2);
                        // Send only accepts a GetCoinID reply of at least 7 bytes and drops one,
                        // so these three characters at offsets 2 to 4 are always present; a letter
                        // among them changes the decimal exponent.
                        byte[] byteValue = aAnswer.Skip(2).Take(3).ToArray();
                        string aString = System.Text.Encoding.ASCII.GetString(byteValue);
                        string s = aString;
                        int factor = 0;
                        // Each letter adds its power plus its position minus 2 to factor and is
                        // then removed; for "1K0", 'K' at i=1 gives factor 3+1-2=2 and s becomes
                        // "10". An 'L' is removed without changing factor.
                        for (int i = 0; i < 3; i++)
                        {
                            if (aString[i] < '0' || aString[i] > '9')
                            {
                                switch (aString[i])
                                {
                                    case 'K': factor += 3 + i - 2; break;
                                    case 'M': factor += 6 + i - 2; break;
                                    case 'G': factor += 9 + i - 2; break;
                                    case 'L': break;
                                    case 'm': factor += -3 + i - 2; break;
                                }
                                // The index is counted back from the end of s, so it still points
                                // at the same character after earlier removals have shortened the
                                // string.
                                s = s.Remove(i - 3 + s.Length, 1);
                            }
                        };
                        int value = 0;
                        // The parsed number is scaled by 10^factor/100: "100" gives 1, "1K0" gives
                        // 10*100/100 = 10, and fractions are truncated, so "050" gives 0.
                        if (int.TryParse(s, out value))
                            val = (int)(value * (Math.Pow(10, factor) / 100));
                    }
                    else
                        result = false;
                    // Each id is added once per call, so Add never meets a duplicate key.
                    mCoinValues.Add(id, val);
                    // Each channel with a positive value sets bit id-1; for example, values on
                    // channels 1 and 3 give 0b101, which is stored later as the bytes {5, 0}.
                    if (val > 0)
                        iINhibitMask |= 1 << id - 1;
                }
            }
            catch (Exception ex)
            {
                Helpers.Tracing.Logs.Trace("CCTalk.BaseCCTalkDevice.GetCoinValues()", ex, TraceCategoryEnum.HARDWARE);
                result = false;
            }
            // The mask is replaced only on success, and only in subclasses that override
            // NeedOverrideMask.
            if (!result)
                mCoinValues = null;
            else
                if (NeedOverrideMask)
                mInhibitMask = new byte[] { (byte)(iINhibitMask & 0xFF), (byte)(iINhibitMask >> 8) };
            return result;
        }

        /// <summary>
        /// Points the shared client at this port, sends the channel mask, sends AllEnable with 0,
        /// then reads the event counter into ECounter. That baseline means only events counted
        /// after this call are reported. The method stops at the first failed step and returns
        /// false.
        /// </summary>
        public bool Init()
        {
            byte[] aAnswer = null;
            Client.Port = Port;
            SRequest aRequest = new SRequest((byte)Command.PartialEnable)
            {
                data = mInhibitMask
            };
            if (!Send(aRequest, out aAnswer))
                return false;
            aRequest = new SRequest((byte)Command.AllEnable) { data = new byte[] { 0 } };
            if (!Send(aRequest, out aAnswer))
                return false;
            aRequest = new SRequest((byte)Command.GetLastStatuses);
            if (!Send(aRequest, out aAnswer))
                return false;
            // Send has dropped the first byte, so index 0 is the device's event counter;
            // GetLastStatuses replies are checked to hold at least this byte.
            ECounter = aAnswer[0];
            return true;
        }

        /// <summary>
        /// Sends AllEnable with 1 and re-reads the event counter as WorkCycle's baseline. It does
        /// not set Client.Port, so it depends on Init or GetCoinValues having done so.
        /// </summary>
        public bool Activate()
        {
            byte[] aAnswer = null;
            SRequest aRequest = new SRequest((byte)Command.AllEnable) { data = new byte[] { 1 } };
            if (!Send(aRequest, out aAnswer))
            {
                Logs.Trace("BaseCCTalkDevice.Activate -> activation fail", TraceCategoryEnum.HARDWARE);
                return false;
            }
            aRequest = new SRequest((byte)Command.GetLastStatuses);
            if (!Send(aRequest, out aAnswer))
            {
                Logs.Trace("BaseCCTalkDevice.Activate -> get_last_status fail", TraceCategoryEnum.HARDWARE);
                return false;
            }
            ECounter = aAnswer[0];
            return true;
        }

        /// <summary>
        /// Setting MustStop under the lock waits for any poll in progress to finish. The 200 ms
        /// sleep equals WorkCycle's pause between polls, and the disable request is given two
        /// attempts.
        /// </summary>
        public bool Deactivate()
        {
            lock (locker)
            {
                MustStop = true;
            }
            System.Threading.Thread.Sleep(200);
            SRequest aRequest = new SRequest((byte)Command.AllEnable) { data = new byte[] { 0 } };
            byte[] aAnswer = null;
            bool result = Send(aRequest, out aAnswer, attemptions: 2);
            if (!result)
                Logs.Trace(string.Format("deactivate fail; LastErrorId={0}", Client.LastErrorId), TraceCategoryEnum.HARDWARE);
            return result;
        }

        /// <summary>
        /// Sends Reset and then SelfCheck; both results are ignored.
        /// </summary>
        public void Reset()
        {
            byte[] aAnswer = null;
            SRequest aRequest = new SRequest((byte)Command.Reset);
            Send(aRequest, out aAnswer);
            aRequest = new SRequest((byte)Command.SelfCheck);
            Send(aRequest, out aAnswer);
        }

        #endregion

        #region Work cycle

        /// <summary>
        /// WorkCycle checks this each pass; nothing in this class sets it back to false.
        /// </summary>
        bool mHaltFlag; // switch in this flag, if need to break work cycle
        public bool MustStop
        {
            get { return mHaltFlag; }
            set { mHaltFlag = value; }
        } // MustStop

        /// <summary>
        /// Only stored here; WorkCycle neither reads nor sets it.
        /// </summary>
        bool mWorkFlag;
        public bool IsWorking
        {
            get { return mWorkFlag; }
            set { mWorkFlag = value; }
        } // IsWorking

        /// <summary>
        /// Blocks the calling thread, polling GetLastStatuses every 200 ms until MustStop is set. A
        /// new event with a positive nominal raises CoinAccepted, a counter that has dropped to 0
        /// triggers Init, and a send failure with LastErrorId 4 triggers Reset and Init. Any
        /// exception is logged and ends the loop.
        /// </summary>
        public void WorkCycle()
        {
            SRequest aRequest = new SRequest((byte)Command.GetLastStatuses);
            byte[] aAnswer = null;
            try
            {
                while (!MustStop)
                {
                    int iNominal;
                    int iErrorCode;
                    bool needReset;
                    lock (locker)
                    {
                        // Checked again inside the lock because Deactivate may have set the flag
                        // while this thread was waiting for the lock.
                        if (!MustStop)
                        {
                            if (Send(aRequest, out aAnswer))
                            {
                                if (CheckForEvents(aAnswer, out iNominal, out iErrorCode, out needReset))
                                {
                                    if (iNominal > 0)
                                        if (CoinAccepted != null)
                                            CoinAccepted(iNominal);
                                }
                                else if (needReset)
                                    Init();
                            }
                            else if (Client.LastErrorId == 4)
                            {
                                Reset();
                                Init();
                            }
                        }
                        else
                            break;
                    }
                    Thread.Sleep(200);
                }
            }
            catch (Exception ex)
            {
                Logs.Trace("BaseCCTalkDevice.WorkCycle()", ex, TraceCategoryEnum.HARDWARE);
            }
        }

        #endregion

        #region clean up

        /// <summary>
        /// Closes and disposes the port and logs any exception instead of throwing it; the static
        /// Client keeps its reference to the port.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (Port != null)
                {
                    if (Port.IsOpen)
                        Port.Close();
                    Port.Dispose();
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.HARDWARE);
            }
        }

        #endregion

        #region for communication
        /// <summary>
        /// Subclasses return true to let GetCoinValues replace mInhibitMask with the mask it
        /// builds.
        /// </summary>
        protected virtual bool NeedOverrideMask
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Looks up the command in CDescription, so an unlisted command throws
        /// KeyNotFoundException, and sets a zero timeout to 500. An ACK command needs exactly one
        /// zero byte, while Data and Date commands need more bytes than the table size;
        /// GetLastStatuses, with size 1, needs at least 2. The first byte is then dropped, so an
        /// ACK reply becomes an empty array.
        /// </summary>
        private bool Send(SRequest aRequest, out byte[] aAnswer, int attemptions = 1)
        {
            SAnswerData aAnswerHeader = CDescription.AnswerData[aRequest.command];
            if (aRequest.timeout == 0)
                aRequest.timeout = 500;
            if (!Client.Send2(aRequest, out aAnswer, attemptions))
                return false;
            bool ACK = aAnswer != null && aAnswer.Length == 1 && aAnswer[0] == 0;
            if (aAnswerHeader.DT == EDeviceType.ACK && !ACK)
                return false;
            if (aAnswerHeader.DT == EDeviceType.Data || aAnswerHeader.DT == EDeviceType.Date)
            {
                if (aAnswerHeader.size >= aAnswer.Length)
                    return false;
            }
            aAnswer = aAnswer.Skip(1).Take(aAnswer.Length - 1).ToArray();
            return true;
        }

        private int ECounter;
        /// <summary>
        /// Compares the counter in data[0] with ECounter. The same value means nothing is new and
        /// returns false. Zero means the counter restarted: needReset is true when ECounter was
        /// nonzero, and false is returned. Otherwise the new counter is stored and true is
        /// returned; a nonzero data[1] is a sorter path turned into a nominal, and a zero data[1]
        /// means data[2] is an error code. For example, ECounter 5 with data {6, 3, 0} gives
        /// GetNominalByChannel(3).
        /// </summary>
        private bool CheckForEvents(byte[] data, out int nominal, out int ErrCode, out bool needReset)
        {
            nominal = ErrCode = 0;
            needReset = false;
            int EventCounter = data[0];
            if (EventCounter == 0)
            {
                if (ECounter != 0)
                    needReset = true;
                ECounter = 0;
                return false;
            }
            if (EventCounter == ECounter)
                return false;
            if (EventCounter != ECounter)
            {
                ECounter = EventCounter;
                int sorterPath = data[1];
                if (sorterPath != 0)
                    nominal = GetNominalByChannel(sorterPath);
                else
                {
                    ErrCode = data[2];
                }
            }
            return true;
        }

        #endregion
    }
}
