/*
 * Drives a coin hopper over a serial port using fixed byte-frame commands and reads its replies
 * back. The constructor opens the shared port. Init sends one command, checks the reply against a
 * stored frame, and then closes the port. ReturnCoins reopens the port when needed, sends dispense
 * commands in batches and adds up the counts the device reports. Dispose releases the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Helpers.Tracing;
using hardware.Common.CoinHoppers;
using hardware.Common.Enums;
using Helpers;
using hardware.Common.PortSettings;

namespace CubeMkIIPulse
{
	public class CubeMkIIPulse : ICoinHopper
	{
        protected SerialPort Port { get; set; }

        protected int CoinNominal { get; private set; }

        /// <summary>
        /// Exact six-byte reply that Init needs to see before it reports success.
        /// </summary>
        private readonly byte[] MkIIAnswer = new byte[] { 0xFE, 0x06, 0x01, 0x01, 0x01, 0xF9 };

        public CubeMkIIPulse(string portName, int coinNominal, PortSettings portSettings)
		{
            this.CoinNominal = coinNominal;

            this.Port = new SerialPort(portName);             
            PortSettingsSetter.SetPortSettings(this.Port, portSettings);            

            // The 100 ms timeouts apply to every read and write made later through this port.
            this.Port.ReadTimeout = this.Port.WriteTimeout = 100;
			if (!this.Port.IsOpen)
			{
				this.Port.Open();
			}
		}

		public bool Init()
		{
            bool result = false;
            try
            {
                byte[] InitCmd = new byte[] { 0xFF, 0x05, 0x01, 0x01, 0xFA };
                this.Port.Write(InitCmd, 0, InitCmd.Length);
              
                // Gives the device one second to answer before the single read.
                Thread.Sleep(1000);                
                byte[] readBuff = new byte[MkIIAnswer.Length];
                this.Port.Read(readBuff, 0, MkIIAnswer.Length);
                // The port is left closed once Init returns, so ReturnCoins must reopen it.
                this.Port.Close();

                // Returns true only when all six bytes match. A short or different reply gives
                // false.
                if (readBuff.SequenceEqual(MkIIAnswer))
				{
                    result = true;
				}                
            }
            catch (System.Exception)
            {
                result = false;
            }
            finally
            {
                if (this.Port.IsOpen)
                {
                    this.Port.Close();
                }
            }
			return result;
		}

		public int ReturnCoins(int count)
		{
            int result = 0;
            try
            {
                if (count <= 0)
                {
                    // This throw is caught by the outer handler, so a count of zero or less
                    // returns 0.
                    throw new System.Exception("нечего выдавать");
                }

                if (!this.Port.IsOpen)
                {
                    this.Port.Open();
                }

                int MaxCountOfCoinsPerCommand = 50;
                while (count > 0)
                {
                    try
                    {
                        int currCount = count;
                        if (count > MaxCountOfCoinsPerCommand)
                        {
                            currCount = MaxCountOfCoinsPerCommand;
                        }

                        // The count is reduced before sending, so a batch that fails is logged and
                        // skipped, not retried.
                        count -= currCount;
                                              
                        var dispenseCmd = new List<byte> { 0xFF, 0x07, 0x01, 0x02, 0x00, Convert.ToByte(currCount) };
                        // The final byte makes the frame's byte sum a multiple of 256. For 50
                        // coins the sum is 315, 315 % 256 = 59, and 256 - 59 = 197 (0xC5).
                        dispenseCmd.Add((byte)(0x100 - dispenseCmd.Sum(b => b) % 0x100));                    
                        this.Port.Write(dispenseCmd.ToArray(), 0, dispenseCmd.Count);


                        Thread.Sleep(2000);
                        byte[] readBuff = new byte[8];
                        this.Port.Read(readBuff, 0, readBuff.Length);
                        // Adds the count the device reports in byte 5 of its eight-byte reply, not
                        // the number requested.
                        result += readBuff[5];						
                    }
                    catch (Exception e)
                    {
                        Logs.Trace(e, TraceCategoryEnum.GENERAL);
                    }
                }
            }
            catch
            {
            }

			return result;
		}

		public CoinHopperModel HopperModel
		{
			get
			{
				return CoinHopperModel.CubeMkIIPulse;
			}
		}

		public string HopperName
		{
			get { return HopperModel.GetTypeDescription(); }
		}

		public int Nominal
		{
			get { return this.CoinNominal; }
		}

        public bool IsEmpty
        {
            // Always reports not empty.
            get { /*not supported*/ return false; }
        }

		/// <summary>
		/// Errors while closing or disposing the port are logged, not thrown.
		/// </summary>
		public void Dispose()
		{
			try
			{
				if(this.Port != null)
				{
					if(this.Port.IsOpen)
					{
						this.Port.Close();
					}
					this.Port.Dispose();
				}
			}
			catch(Exception e)
			{
				Logs.Trace(e, TraceCategoryEnum.GENERAL);
			}
		}
	}
}
