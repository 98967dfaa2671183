using System;
using System.IO.Ports;
using CCTalk.Structs;
using hardware.Common.PortSettings;
using hardware.Common.Enums;
using System.Linq;
using Helpers;
using System.Threading;

namespace CCTalk.Structs
{
	public enum Command : byte
	{
		SimplePoll = 0xFE,		//Simple Poll							Device will respond with an ACK to indicate that it is working
		VendorID = 0xF6,		//Read VendorID							The response data will contain manufacturer name ASCII data, i.e. "ICT"
		ProcuctCode = 0xF4,		//Read Product Code						The response data will contain the model name ASCII data eg. "SH-03026"
		ModelName = 0xF4,
		DeviceTypeID = 0xF5,	//Read Device Type						The response data will contain the upper hex nibble of byte zero , i.e. 3 = Bill validator device type, Response data ASCII "3" E.g. 03026 = 051, 03027 = 052, BTR = 2, SSP = 3
		BuildCode = 0xC0,		//Read Build Code						The response data engineering build code, i.e. "T00", "R01"
		Serial = 0xF2,			//Read Serial Number (24bits)			The response data will contain the overall serial number o the bill validator.
		SoftVersion = 0xF1,		//Read Software Revision				The response data will ASCII software revision e.g. 2.1, BC08

		ProtocolID = 0x04,		//Command Revision / ccTalk Protocol	Response data in 1st byte will be "1",indicating first issue protocol if this response is not recognized, control system should revert to first issue commands

		Reset = 0x01,			//Reset device							The device will respond with an ACK and proceed to its power-up self test
		PollInterval = 0xF9,	//Read Poll Interval					The timing peroid for polling 1-10 interval represented by 0x01-0x0A

		DBVersion = 0xF3,		//Read Database Version					The database version number is used by peripherals to determine the version number of a currency definition

		Status = 0xF8,			//Read Operation Status					The device status e.g. Hardware fault, software fault, dispenser not found etc

		TestCoils = 0xF0,		//Test Coils							Momentarily energise the test coils of the machine if the event counters and channels are blank it is an indication of a mechanical fault which is impeding the coin.

		SelfCheck = 0xE8,		//Perform Self-Check					This command requests the device to operate it's solenoids.  If the device is in a state in which it can accept a coin, then it should accept a coin. 

		PartialEnable = 0xE7,	//Modify Inhibit and Override Status	Value 1 in master inhibit enables acceptance, value 0 disables coin acceptance

		GetLastStatuses = 0xE5,

		AllEnable = 0xE4,		//Modify Master Inhibit Status			1 in master inhibit enables acceptance, 0 disables coin acceptance

		CreationDate = 0xC4,	//Read Build Date						Response Data in ASCII e.g."010503" for 01 May 2003
		SoftLastDate = 0xC3,	//Read Revision Date					Response Data in ASCII e.g."261203" for 26 Dec 2003

		GetCoinID = 0xB8,

		BaseYear = 0xAA,		//Request Base Year						This command requests a packet containing the first two digits of the year in which the device was built

		TestHopper = 0xA3,		//Test Hopper							Activate the coins payout motor, after execution unit will return sensor alarm bits

		EmergencyStop = 0xAC,	//Emergency Stop						Stop currently active dispensing/counting operation

		EnableHopper = 0xA4,	//Enable Hopper							1 in mask enables hopper, 0 disables coin payout

		DispenseCoins = 0xA7,	//Payout Coins							Dispense coins from hopper

		StatusHopper = 0xA6,	//Read Dispenser Status

		CipherKey = 0xA0,		//Request Cipher Key					Crypt payload data

		PayoutStatus = 0xD9,	//Request Payout Status					Read coin payout unit status data PayoutAbsoluteCount counter
	}

	static class CCTalkConst
	{
		public const int MinAnswerSize = 5;
		public const int MaxRepeatAttempt = 1;
		public const int MaxBusyAttempt = 3;
		public const int BusyTimeOut = 300;

		public const byte ACK = 0x00;
		public const byte NAK = 0x05;
		public const byte BUSY = 0x06;
	}

	enum Address : byte
	{
		Common = 0x00,
		Host = 0x01,
		DefaultDevice = 0x02
	}

	enum EDeviceType : int
	{
		ACK,
		ASCII,
		Date,
		Data
	}

	public enum EChecksumType : int
	{
		Simple,
		CRC8,
		CRC16
	};

	public class SRequest
	{
		public byte command;
		public int timeout;
		public byte[] data;

		public SRequest(byte aCommand)
		{
			this.command = aCommand;
			this.timeout = 500;
			this.data = null;
		}

		public SRequest(Command aCommand)
		{
			this.command = (byte)aCommand;
			this.timeout = 500;
			this.data = null;
		}
	}
}

namespace CCTalk
{
	public class CCTalkClient
	{
		public byte DestinationAddress
		{
			get;
			set;
		}
		public EChecksumType CheckSumType
		{
			get;
			set;
		}
		public SerialPort Port
		{
			get;
			set;
		}
		public Int32 LastErrorId
		{
			get;
			set;
		}
		public String LastErrorMessage
		{
			get;
			set;
		}

		public CCTalkClient()
			: base()
		{
			DestinationAddress = (byte)Address.DefaultDevice;
		}

		public void Log(byte[] bytes, String msg)
		{
			// Decode
			String value = String.Empty;
			if (bytes != null)
				foreach (byte by in bytes)
				{
					value += by.ToString("x2") + " ";
				}
		}

		public bool Send(SRequest aRequest)
		{
			byte[] answer = null;
			return Send(aRequest, out answer);
		}

		public bool Send(SRequest aRequest, out byte[] aAnswer, int MaxRepeatAttempt = 1)
		{
			aAnswer = null;
			byte[] CCTalkPacket = Pack(aRequest);
			bool isACK = false;
			bool isBUSY = false;
			int iNotBeeCount = 0;
			int iErrorCount;
			bool flagError = false;

			do
			{//цикл в случае занятости монетоприемника если дошли до конца то вернем результат как есть
				flagError = false;
				iErrorCount = 0;

				do //максимальное количество попыток отправки запроса и обработки ошибок 
				{
					aAnswer = null;

					try
					{
						Port.ReadTimeout = aRequest.timeout;
						if (!Port.IsOpen)
						{
							Port.Open();
						}

						if (Port.BytesToRead != 0)
						{
							byte[] garpe = new byte[Port.BytesToRead];
							Port.Read(garpe, 0, Port.BytesToRead);
							Log(garpe, "unreaded data from port");
						}

						Port.Write(CCTalkPacket, 0, CCTalkPacket.Length);
					}
					catch
					{
						LastErrorId = 1;
						LastErrorMessage = "Ошибка взаимодействия с COM-портом";
						return false;
					}

					Thread.Sleep(50);

					try
					{
						bool isReceived = RecvPortion(Port, out aAnswer, 50);
						if (!isReceived)
						{
							aAnswer = null;
						}
						else if (StartWith(aAnswer, CCTalkPacket)) //является ли принятый пакет эхом нашего пакета
						{
							isReceived = RecvPortion(Port, out aAnswer, 50);
							if (!isReceived)
							{
								Log(aAnswer, "response reading failure");
								aAnswer = null;
							}
						}
					}
					catch
					{
						LastErrorId = 3;
						LastErrorMessage = "Unknown error";
						return false;
					}

					
					if (aAnswer != null && aAnswer.Length != 0)
					{
						if (!Check(ref aAnswer, out string errMsg))
						{
							flagError = true;
							Log(aAnswer, errMsg);
						}
						else
						{
							flagError = false;
						}
					}
					else
					{
						flagError = true;
					}
					if (flagError)
					{
						iErrorCount++;
						continue;
					}
					break;
				} while (iErrorCount < MaxRepeatAttempt);//цикл для обработки исключительных ситуаций
				if (flagError)
				{
					LastErrorId = 2;
					LastErrorMessage = "Монетоприемник не отвечает на запрос";
					return false;
				}

				isACK = aAnswer.Length == 1 && aAnswer[0] == (byte)Structs.CCTalkConst.NAK;
				isBUSY = aAnswer.Length == 1 && aAnswer[0] == (byte)Structs.CCTalkConst.BUSY;
					
				if (isBUSY && (iNotBeeCount < Structs.CCTalkConst.MaxBusyAttempt))
				{
					System.Threading.Thread.Sleep(Structs.CCTalkConst.BusyTimeOut);
				}
				if (!isBUSY)
				{
					break;
				}
				iNotBeeCount++;
			} while (iNotBeeCount < Structs.CCTalkConst.MaxBusyAttempt);//цикл для обработки монетоприемника занято

			if (isACK || isBUSY)
			{
				LastErrorId = 4;
				LastErrorMessage = "Монетоприемник занят или отклоняет запрос";
			}

			return !isBUSY && !flagError && !isACK;
		}

		public bool Send2(SRequest aRequest, out byte[] aAnswer, int MaxRepeatAttempt = 1)
		{
			aAnswer = null;
			byte[] CCTalkPacket = Pack(aRequest);
			bool isACK = false;
			bool isBUSY = false;
			int iNotBeeCount = 0;
			int iErrorCount;
			bool flagError = false;

			try
			{
				Port.ReadTimeout = aRequest.timeout;
				if (!Port.IsOpen)
				{
					Port.Open();
				}

				do
				{//цикл в случае занятости монетоприемника если дошли до конца то вернем результат как есть
					iErrorCount = 0;
					flagError = false;

					do //максимальное количество попыток отправки запроса и обработки ошибок 
					{
						aAnswer = null;

						if (Port.BytesToRead != 0)
						{
							byte[] garpe = new byte[Port.BytesToRead];
							Port.Read(garpe, 0, Port.BytesToRead);
							Log(garpe, "unreaded data from port");
						}

						Port.Write(CCTalkPacket, 0, CCTalkPacket.Length);
						System.Threading.Thread.Sleep(50);

						if (!RecvPacket(Port, out aAnswer, 50))
						{
							System.Threading.Thread.Sleep(50);
							Log(null, string.Format("{0} Timeout; BytesToRead = {1}", Port.PortName, Port.BytesToRead));
						}

						if (aAnswer != null)
						{

							if (StartWith(aAnswer, CCTalkPacket))
							{
								aAnswer = aAnswer.Skip(CCTalkPacket.Length).ToArray();
							}

							if (!Check(ref aAnswer, out string errMsg))
							{
								Log(aAnswer, errMsg);
								return false;
							}

							isACK = aAnswer.Length == 1 && aAnswer[0] == (byte)Structs.CCTalkConst.NAK;
							isBUSY = aAnswer.Length == 1 && aAnswer[0] == (byte)Structs.CCTalkConst.BUSY;
						}
						else
						{
							flagError = true;
						}
						if (flagError)
						{
							iErrorCount++;
							continue;
						}
						break;
					} while (iErrorCount < MaxRepeatAttempt);//цикл для обработки исключительных ситуаций
					if (flagError)
					{
						LastErrorId = 2;
						LastErrorMessage = "Монетоприемник не отвечает на запрос";
						return false;
					}
					if (!isBUSY) 
						break;
					iNotBeeCount++;
				} while (iNotBeeCount < Structs.CCTalkConst.MaxBusyAttempt);//цикл для обработки монетоприемника занято

				if (isACK || isBUSY)
				{
					LastErrorId = 4;
					LastErrorMessage = "Монетоприемник занят или отклоняет запрос";
				}

				return !isBUSY && !flagError && !isACK;
			}
			catch
			{
				LastErrorId = 1;
				LastErrorMessage = "Ошибка взаимодействия с " + Port.PortName;
				return false;
			}
		}

		bool StartWith(byte[] Large, byte[] Small)
		{
			bool result = true;
			if (Large != null && Small != null)
			{
				if (Small.Length > Large.Length)
				{
					return false;
				}
				
				for (int i = 0; i < Small.Length; i++)
				{
					if (Small[i] != Large[i])
					{
						result = false;
						break;
					}
				}
				return result;
			}
			return false;
		}
		byte[] Pack(SRequest aRequest)
		{
			//заполняем пакет
			byte[] packet = new byte[4];
			packet[0] = this.DestinationAddress;
			packet[1] = (byte)(aRequest.data == null ? 0 : aRequest.data.Length);
			packet[2] = (byte)Address.Host;
			packet[3] = aRequest.command;
			if (aRequest.data != null)
				packet = packet.Concat(aRequest.data).ToArray();

			//считаем контрольную сумму
			int crc = 0;
			foreach (byte b in packet)
				crc += b;
			byte crc2 = (byte)(-(crc % 256));
			packet = packet.Concat(new byte[] { crc2 }).ToArray();



			return packet;
		}
		bool Check(ref byte[] aAnswer, out String aErrMsg)
		{
			aErrMsg = String.Empty;
			if (aAnswer.Length < (int)CCTalkConst.MinAnswerSize)
			{
				aErrMsg = String.Format("Too few bytes in answer = {0}, need min = {1}", aAnswer.Length, CCTalkConst.MinAnswerSize);
				return false;
			}

			//destination address
			byte dest = aAnswer[0];
			if (dest != (byte)Address.Host)
			{
				aErrMsg = String.Format("Wrong destination address = {0}, need = {1}", dest, Structs.Address.Host);
				return false;
			}

			//length
			int length = aAnswer[1];
			int neededLength = aAnswer.Length - (int)CCTalkConst.MinAnswerSize;
			if (length != neededLength)
			{
				aErrMsg = String.Format("Wrong length = {0}, need = {1}", length, neededLength);
				return false;
			}

			//source address
			byte source = aAnswer[2];
			if (source != this.DestinationAddress)
			{
				aErrMsg = String.Format("Wrong device address = {0}, need = {1}", source, DestinationAddress);
				return false;
			}
			
			// header 
			byte header = aAnswer[3];
			if (header != CCTalkConst.ACK && header != CCTalkConst.NAK && header != CCTalkConst.BUSY)
			{
				aErrMsg = String.Format("Wrong header = {0}, need = 0", header);
				return false;
			}

			// Check crc
			int sum = 0;
			byte realCRC = aAnswer[aAnswer.Length - 1];
			if (length > 0)
			{
				for (int i = 0; i < aAnswer.Length - 1; i++)
					sum += aAnswer[i];
				if ((sum + realCRC) % 256 != 0)
				{
					aErrMsg = String.Format("Wrong CRC = {0}, need = {1}", realCRC, (byte)(-sum));
					return false;
				}
			}

			aAnswer = aAnswer.Skip((int)CCTalkConst.MaxBusyAttempt).Take(1 + aAnswer[1]).ToArray();
			return true;
		}
		bool RecvByte(SerialPort sp, out byte BYTE)
		{
			BYTE = 0;
			try
			{
				BYTE = (byte)sp.ReadByte();
				return true;
			}
			catch (TimeoutException)
			{
				return false;
			}
			catch
			{
				return false;
			}
		}
		bool RecvPortion(SerialPort sp, out byte[] aAnswer, int TIMEOUT = -1)
		{
			byte B1 = 0;
			byte DEST = 0;
			byte LEN = 0;
			byte SOURCE = 0;
			byte HEADER = 0;
			byte SUM = 0;

			aAnswer = null;
			int oldTimeout = sp.ReadTimeout;

			try
			{
				if (TIMEOUT != -1)
					sp.ReadTimeout = TIMEOUT;

				if (!RecvByte(Port, out DEST))
					return false;
				if (!RecvByte(Port, out LEN))
					return false;
				if (!RecvByte(Port, out B1))
					return false;
				if (!RecvByte(Port, out SOURCE))
					return false;

				aAnswer = new byte[4] { DEST, LEN, B1, SOURCE };
				Array.Resize(ref aAnswer, 5 + LEN);
				for (int i = 0; i < LEN; )
				{
					RecvByte(Port, out HEADER);
					aAnswer[4 + i++] = HEADER;
				}

				if (!RecvByte(Port, out SUM))
					return false;
				aAnswer[4 + LEN] = SUM;
				return true;
			}
			catch
			{
				return false;
			}
			finally
			{
				sp.ReadTimeout = oldTimeout;
			}
		}
		bool RecvPacket(SerialPort sp, out byte[] aAnswer, int TIMEOUT = -1)
		{
			bool interrupted = false;
			int count = 0;
			aAnswer = new byte[] { };

			int oldTimeout = sp.ReadTimeout;

			try
			{
				if (TIMEOUT != -1)
					sp.ReadTimeout = TIMEOUT;

				while (!interrupted && count < 256)
				{
					try
					{
						byte B = (byte)sp.ReadByte();
						Array.Resize(ref aAnswer, ++count);
						aAnswer[count - 1] = B;
					}
					catch (TimeoutException)
					{
						interrupted = true;
					}
				}
				if (count == 0)
				{
					aAnswer = null;
					return false;
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				sp.ReadTimeout = oldTimeout;
			}
			return true;
		}
	}
}

namespace CCTalk
{
	public class ICT : BaseCCTalkDevice
	{
		public ICT(string portName, PortSettings settings) : base(portName, settings)
		{
		}

		public override CoinAcceptorModel CoinAcceptorType => CoinAcceptorModel.ICT;

		public override string CoinAcceptor => EnumHelper.GetTypeDescription(CoinAcceptorType);

		protected override int GetNominalByChannel(int channel)
		{
			int res = 0;
			if (mCoinValues != null && mCoinValues.Count > 0 && mCoinValues.TryGetValue(channel, out res))
			{
				if (res > 0)
					return res;
			}
			return res;
		}

		protected override bool NeedOverrideMask => true;
	}
}

namespace CCTalk
{
	public class MicrocoinSP : BaseCCTalkDevice
	{
		public MicrocoinSP(string portName, PortSettings settings) : base(portName, settings)
		{
		}

		public override CoinAcceptorModel CoinAcceptorType => CoinAcceptorModel.Microcoin;

		public override string CoinAcceptor => EnumHelper.GetTypeDescription(CoinAcceptorType);

		protected override int GetNominalByChannel(int channel)
		{
			int res = 0;
			if (mCoinValues != null && mCoinValues.Count > 0 && mCoinValues.TryGetValue(channel, out res))
			{
				if (res > 0)
					return res;
			}
			switch (channel)
			{
				case 6:
				case 12:
					res = 1;
					break;

				case 2:
				case 7:
				case 13:
					res = 2;
					break;

				case 3:
				case 8:
				case 14:
					res = 5;
					break;

				case 9:
				case 15:
					res = 10;
					break;
			}

			return res;
		}

		protected override bool NeedOverrideMask => true;
	}
}
