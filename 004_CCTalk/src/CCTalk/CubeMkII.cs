/*
 * Drives a payout hopper at ccTalk address 3 through its own CCTalkClient. The constructor opens
 * the port, and Init identifies the device, loads the bytes that prefix each dispense request,
 * then closes the port. ReturnCoins reopens the port, resets and tests the hopper, and pays out in
 * batches while counting the coins the hopper reports. CheckCoinsInHopper refreshes the empty flag
 * after Init and after payout. The methods call Send2 directly and read reply data from index 1
 * onward.
 */
using System;
using System.Linq;
using System.Text;
using hardware.Common.CoinHoppers;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using System.IO.Ports;
using Helpers.Tracing;
using CCTalk.Structs;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Threading;
using System.Collections;

namespace CCTalk
{
    public class CubeMkII : ICoinHopper, IDisposable
    {
        #region Properties
        /// <summary>
        /// An instance client, unlike the static one in BaseCCTalkDevice, so each hopper keeps its
        /// own address and port.
        /// </summary>
        CCTalkClient Client { get; set; }

        protected SerialPort Port { get; set; }

        /// <summary>
        /// The coin value supplied by the caller and returned by Nominal; it is never read from the
        /// device.
        /// </summary>
        protected int CoinNominal { get; set; }

        /// <summary>
        /// Set only by CheckCoinsInHopper, and false until a level read succeeds.
        /// </summary>
        protected bool HopperIsEmpty { get; set; }

        /// <summary>
        /// Placed before the batch count in every DispenseCoins request; Init fills it according to
        /// the model name, and it stays null if Init does not.
        /// </summary>
        protected byte[] SecureBytes { get; set; }
        #endregion 

        #region Constructor
        public CubeMkII(string portName, int coinNominal, PortSettings portSettings)
        {
            Client = new CCTalkClient();
            Client.DestinationAddress = 3; // 0x03
            HopperIsEmpty = false;
            CoinNominal = coinNominal;

            Port = new SerialPort(portName);
            PortSettingsSetter.SetPortSettings(Port, portSettings);
            // Replaces any timeouts from the settings with 500 ms.
            Port.ReadTimeout = Port.WriteTimeout = 500;
            if (!Port.IsOpen)
                Port.Open();
            Client.Port = Port;
        }
        #endregion 

        #region  IModule
        public CoinHopperModel HopperModel
        {
            get { return CoinHopperModel.CubeMkIICCTalk; }
        }

        public string HopperName
        {
            get
            {
                return Helpers.EnumHelper.GetTypeDescription(HopperModel);
            }
        }

        public int Nominal
        {
            get { return CoinNominal; }
        }

        public bool IsEmpty
        {
            get { return HopperIsEmpty; }
        }

        /// <summary>
        /// Reads PayoutStatus and treats the hopper as empty only when bits 0 and 4 of result[1]
        /// are both set. BitArray numbers bits from the least significant, so 0x11 means empty and
        /// 0x01 does not. A failed request or an exception leaves the flag unchanged.
        /// </summary>
        private void CheckCoinsInHopper()
        {
            try
            {
                byte[] result = null;
                if (Client.Send2(new SRequest((byte)Command.PayoutStatus), out result))
                {
                    BitArray status = new BitArray(new byte[] { result[1] });                    
                    bool lowLevel = status[0];
                    bool higherLevel = status[4];
                    HopperIsEmpty = higherLevel && lowLevel;
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Succeeds only when SimplePoll returns a single zero byte, the device type text contains
        /// "payout" or "Payout", and the model name is a handled one whose prefix step succeeds.
        /// The port is closed in finally whatever the outcome, so ReturnCoins must reopen it.
        /// </summary>
        public bool Init()
        {
            bool res = false;
            try
            {
                byte[] result = null;
                bool Stats = Client.Send2(new SRequest((byte)Command.SimplePoll), out result);
                if (Stats && result != null && result.Length == 1 && result[0] == 0)
                {
                    if (Client.Send2(new SRequest((byte)Command.DeviceTypeID), out result))
                    {
                        string param = Encoding.ASCII.GetString(result, 1, result.Length - 1);
                        if (Regex.IsMatch(param, "[pP]ayout"))
                            if (Client.Send2(new SRequest((byte)Command.ModelName), out result))
                            {
                                param = Encoding.ASCII.GetString(result, 1, result.Length - 1);
                                switch (param)
                                {
                                    case "SCH2":
                                        if (Client.Send2(new SRequest((byte)Command.BuildCode), out result))
                                        {
                                            SecureBytes = new byte[result.Length - 1];
                                            Array.Copy(result, 1, SecureBytes, 0, result.Length - 1);
                                            res = true;
                                        }
                                        break;
                                    case "SCH2-NOENCRYPT":
                                        // For this model the prefix is eight zero bytes, and no
                                        // further request is made.
                                        SecureBytes = new byte[8];
                                        res = true;
                                        break;
                                    // Both names take the prefix from the ProtocolID reply,
                                    // skipping its first byte.
                                    case "SCH2-USE_SERNR": // No docs
                                    case "SUH2-USE_SERNR": // Lack of documentation, Type received. 
                                        if (Client.Send2(new SRequest((byte)Command.ProtocolID), out result))
                                        {
                                            SecureBytes = new byte[result.Length - 1];
                                            Array.Copy(result, 1, SecureBytes, 0, result.Length - 1);
                                            res = true;
                                        }
                                        break;
                                    default:
                                        // not support;                                    
                                        break;
                                }
                                // Runs for any model name once the name has been read, including
                                // names that are not handled.
                                CheckCoinsInHopper();
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                res = false;
            }
            finally
            {
                if (Port.IsOpen)
                    Port.Close();
            }
            return res;
        }

        /// <summary>
        /// Returns the number of coins reported as paid. Any exception ends the method and returns
        /// the total so far; this covers count &lt;= 0, error bits, the encrypted flag and a failed
        /// enable.
        /// </summary>
        public int ReturnCoins(int count)
        {
            int ReturnCount = 0;
            try
            {
                if (count <= 0)
                    throw new Exception("нечего выдавать");
                if (!Port.IsOpen)
                    Port.Open();
                byte[] result = null;
                // Reset
                if (Client.Send2(new SRequest((byte)Command.Reset), out result))
                {
                    // Waits after Reset before sending the next request.
                    System.Threading.Thread.Sleep(666);
                    // Get status
                    if (Client.Send2(new SRequest((byte)Command.TestHopper), out result))
                    {
                        // result[1] and result[2] are flag bytes. Bit 7 of the first marks the
                        // hopper as disabled, and bit 7 of the second marks encryption. Any of
                        // bits 0 to 5 of the first, or bits 0 to 6 of the second, counts as an
                        // error.
                        BitArray ErrBits = new BitArray(new byte[] { result[1] });
                        BitArray PendingReqBits = new BitArray(new byte[] { result[2] });
                        bool disabled = ErrBits[7];
                        bool encrypted = PendingReqBits[7];
                        bool err = ErrBits[0] || ErrBits[1] || ErrBits[2] || ErrBits[3] || ErrBits[4] || ErrBits[5] ||
                            PendingReqBits[0] || PendingReqBits[1] || PendingReqBits[2] || PendingReqBits[3] || PendingReqBits[4] || PendingReqBits[5] || PendingReqBits[6];
                        if (err)
                            throw new Exception("Обнаружены ошибки в хоппере");
                        if (encrypted)
                            throw new Exception("Нужен пинкод, а мы его не знаем");
                        // A disabled hopper is sent EnableHopper with the single data byte 165,
                        // and its reply must start with 0.
                        if (disabled)
                        {
                            byte[] program_coins = new byte[] { 165 };
                            bool result_Activate = Client.Send2(new SRequest((byte)Command.EnableHopper) { data = program_coins }, out result);
                            if (!result_Activate || result[0] != 0)
                                throw new Exception("не удалось активировать хоппер");
                        }
                        // Payout is split into batches of at most 25 coins, so 60 coins go out as
                        // 25, 25 and 10.
                        byte s_max = 25;
                        // wait pool
                        while (count > 0)
                        {
                            System.Threading.Thread.Sleep(250);
                            int cnt = count;
                            if (count > s_max)
                                cnt = s_max;
                            count -= cnt;
                            // Array.Resize copies into a new array when the length changes, so
                            // SecureBytes itself is not lengthened; data ends up as the prefix
                            // followed by the batch count.
                            byte[] data = SecureBytes;
                            Array.Resize(ref data, data.Length + 1);
                            data[data.Length - 1] = (byte)cnt;
                            int try_pool_hopper = 0;
                            // Holds the last result[3] from StatusHopper, which is taken as the
                            // number of coins paid in this batch and added to ReturnCount.
                            byte BeforeEvent = 0;
                            if (Client.Send2(new SRequest((byte)Command.DispenseCoins) { data = data }, out result))
                                do
                                {
                                    System.Threading.Thread.Sleep(500);
                                    // Polls every 500 ms until result[2] is 0; a failed poll ends
                                    // the batch with the last value seen.
                                    if (!Client.Send2(new SRequest((byte)Command.StatusHopper), out result))
                                        break;
                                    if (result[3] == BeforeEvent)
                                        try_pool_hopper++;
                                    else
                                    {
                                        try_pool_hopper = 0;
                                        BeforeEvent = result[3];
                                    }
                                    BeforeEvent = result[3];
                                    // The first poll already counts as unchanged when result[3] is
                                    // 0. Five unchanged polls in a row abandon this batch and all
                                    // later ones, reset the hopper, and add only the last reported
                                    // count.
                                    if (try_pool_hopper >= 5)
                                    {
                                        count = 0;
                                        Client.Send2(new SRequest((byte)Command.Reset), out result);
                                        System.Threading.Thread.Sleep(333);
                                        break;
                                    }
                                } while (result[2] != 0);
                            // If DispenseCoins fails, BeforeEvent stays 0 and the loop moves on to
                            // the next batch.
                            ReturnCount += BeforeEvent;
                        }
                        // Refreshes IsEmpty once all batches are done.
                        CheckCoinsInHopper();
                    }
                }
            }
            catch
            {
            }
            return ReturnCount;
        }
        #endregion 

        #region CleanUp
        /// <summary>
        /// Closes and disposes the port, logging any exception instead of throwing it.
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
        /// Performs the same reply checks as BaseCCTalkDevice.Send against CDescription. These are
        /// a 500 ms default timeout, a single zero byte for ACK commands and more than the table
        /// size for Data and Date, after which the first byte is dropped.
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
        #endregion
    }
}
