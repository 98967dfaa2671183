// Stand-in for the payment server: a console host of the router
// contract on BasicHttpBinding at 127.0.0.1. Usage: RouterStandIn.exe [port] [terminalId login password];
// each number typed on the console is queued as a command for the terminal's next ping.
using System;

namespace RouterStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			long terminalId = args.Length > 3 ? long.Parse(args[1]) : 1000001;
			var router = new Router();
			router.AddTerminal(terminalId, args.Length > 3 ? args[2] : "kiosk", args.Length > 3 ? args[3] : "kiosk");
			using (var host = Router.Host(router, port))
			{
				Console.WriteLine("Сервер платежей: {0}; терминал {1}. Номер команды - в очередь пинга, пустая строка - выход.", host.BaseAddresses[0], terminalId);
				string line;
				while (!string.IsNullOrEmpty(line = Console.ReadLine()))
				{
					router.QueueCommand(terminalId, long.Parse(line));
				}
			}
		}
	}
}
