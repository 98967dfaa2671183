using System.Globalization;
using System.Text;

namespace Tests.Network
{
	/// <summary>
	/// Стенд GSM-модема на pty: эхо команды AT и ответ по своему состоянию (регистрация, сигнал, оператор, баланс)
	/// </summary>
	internal sealed class ModemStandIn
	{
		public string Model = "MC35i";
		public int RegistrationStat = 1;
		public int Rssi = 18;
		public string Operator = "MTS RUS";
		public decimal Balance = 123.45m;

		public byte[] Answer(byte[] pending)
		{
			string command = Encoding.ASCII.GetString(pending);
			if (!command.EndsWith("\r"))
				return null;
			return Encoding.ASCII.GetBytes(command + Reply(command.Trim().ToUpperInvariant()));
		}

		private string Reply(string command)
		{
			switch (command)
			{
				case "AT+GMM":
					return "\r\n" + Model + "\r\n\r\nOK\r\n";
				case "AT+CREG?":
					return "\r\n+CREG: 0," + RegistrationStat + "\r\n\r\nOK\r\n";
				case "AT+CSQ":
					return "\r\n+CSQ: " + Rssi + ",99\r\n\r\nOK\r\n";
				case "AT+COPS?":
					return "\r\n+COPS: 0,0,\"" + Operator + "\"\r\n\r\nOK\r\n";
				case "ATD\"*100#\";":
					return "\r\nOK\r\n\r\n+CUSD: 0,\"Balans: " + Balance.ToString(new CultureInfo("ru-RU")) + " r.\",15\r\n";
				default:
					return "\r\nERROR\r\n";
			}
		}
	}
}
