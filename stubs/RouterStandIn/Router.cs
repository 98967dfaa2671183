// Stand-in for the payment server: the router contract that every kiosk request goes through.
// It checks the request signature of a known terminal and answers each request type from the request and
// its own state: accepted payments, commands queued for the ping, the agent's balance, fiscal check numbers,
// and the lottery gateway.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using ClientServer;
using DataTransferObjects;
using Helpers.Checkers;
using Helpers.Crypto;
using WebInterface;

namespace RouterStandIn
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
	public class Router : IRouterService
	{
		/// <summary>
		/// Код ответа на запрос с неверной подписью: терминал должен заново авторизоваться
		/// </summary>
		public const int BadSignature = 6;

		private const string Commissions = "<commissions-info><profile-list /><commissions /></commissions-info>";

		private class Terminal
		{
			public string Login;
			public string Password;
			public string SignPassword;
			public string ObjectPassword;
			public decimal Balance = 10000;
			public readonly List<long> Commands = new List<long>();
			public readonly Dictionary<long, SafePayment> Payments = new Dictionary<long, SafePayment>();
			public int Checks;
		}

		private readonly Dictionary<long, Terminal> terminals = new Dictionary<long, Terminal>();

		public LotteryGateway Lottery { get; } = new LotteryGateway();

		/// <summary>
		/// Откуда терминалу брать обновление
		/// </summary>
		public Response_ConfigUpdateZenneTro UpdateConfig { get; set; } = new Response_ConfigUpdateZenneTro(3, "current", "127.0.0.1:2121", "kiosk", "kiosk");

		/// <summary>
		/// Сервер на http://127.0.0.1:port/Router
		/// </summary>
		public static ServiceHost Host(Router router, int port)
		{
			var host = new ServiceHost(router, new Uri(string.Format("http://127.0.0.1:{0}/Router", port)));
			host.AddServiceEndpoint(typeof(IRouterService), new BasicHttpBinding(), string.Empty);
			// Без страницы справки: в Mono ее канал открывается транзакционным и оставляет потоку незакрытый TransactionScope
			host.Description.Behaviors.Find<ServiceDebugBehavior>().HttpHelpPageEnabled = false;
			host.Open();
			return host;
		}

		/// <summary>
		/// Ключи подписи выводятся из пароля терминала так же, как их выводит киоск
		/// </summary>
		public void AddTerminal(long terminalId, string login, string password)
		{
			string passwordHash = MD5HashHelper.GetMD5Hash(password);
			string half = passwordHash.Substring(0, passwordHash.Length / 2);
			lock (terminals)
			{
				terminals[terminalId] = new Terminal
				{
					Login = login,
					Password = password,
					ObjectPassword = MD5HashHelper.GetMD5Hash(MD5HashHelper.GetMD5Hash(half) + "<SELF_SIGNED_OBJECT_SALT>"),
					SignPassword = MD5HashHelper.GetMD5Hash(MD5HashHelper.GetMD5Hash(half + "<SIGN_SALT>"))
				};
			}
		}

		public void QueueCommand(long terminalId, long command)
		{
			lock (terminals)
				terminals[terminalId].Commands.Add(command);
		}

		public decimal Balance(long terminalId)
		{
			lock (terminals)
				return terminals[terminalId].Balance;
		}

		public Message SendMessage(Message message)
		{
			string action = message.Headers.Action;
			var request = MessageFactory<Request>.GetObjectFromMessage(action, message);
			lock (terminals)
			{
				Terminal terminal;
				terminals.TryGetValue(request.Header.Terminal_id, out terminal);
				int code = terminal != null && SignIsValid(terminal, request) ? 0 : BadSignature;
				BaseDTO answer = code == 0 ? Answer(terminal, request.Header.Terminal_id, request.SubRequest) : null;

				string salt = Security.GetRandomBigPassword();
				decimal balance = terminal == null ? 0 : terminal.Balance;
				string sign = terminal == null ? salt : Security.GetSignForResponse(terminal.SignPassword, terminal.Login, code.ToString(),
					balance.ToString(CultureInfo.InvariantCulture), 0m.ToString(CultureInfo.InvariantCulture), salt);
				if (answer != null)
				{
					answer.Sign = answer.MakeSign(terminal.ObjectPassword + salt);
				}
				return MessageFactory<Response>.SetMessageFromObject(action, new Response(new ResponseHeader(code, balance, 0, salt, sign), answer), message.Version);
			}
		}

		private static bool SignIsValid(Terminal terminal, Request request)
		{
			var header = request.Header;
			return header.Person == terminal.Login
				&& header.Sign == Security.GetSignForRequest(terminal.SignPassword, terminal.Login, header.Terminal_id.ToString(), header.Salt, header.Software)
				&& request.SubRequest != null && request.SubRequest.Sign == request.SubRequest.MakeSign(terminal.ObjectPassword + header.Salt);
		}

		private BaseDTO Answer(Terminal terminal, long terminalId, BaseDTO request)
		{
			switch (request)
			{
				case Request_ProcessPayment payments:
					return AcceptPayments(terminal, payments.Payments);
				case Request_Ping21 _:
					return new Response_Ping21 { Tasks = TakeCommands(terminal) };
				case Request_LastTransactionAndReceipt_72 authorization:
					return new Response_LastTransactionAndReceipt_72(terminal.Payments.Keys.DefaultIfEmpty().Max(), terminal.Payments.Values.Select(p => p.Receipt_number).DefaultIfEmpty().Max(),
						authorization.SignForCheck == Security.GetSignForAuthorize(terminal.Login, terminal.Password, authorization.Salt));
				case Request_ConfigUpdateZenneTro _:
					return UpdateConfig;
				case Request_ComissionBlocks blocks:
					int start = Math.Min(Commissions.Length, blocks.PartNumber * blocks.BufferSize);
					return new Response_ComissionBlocks(Commissions.Substring(start, Math.Min(blocks.BufferSize, Commissions.Length - start)));
				case Request_TerminalDevices _:
					return new Response_TerminalDevices(true);
				case Request_Incassations encashments:
					return new Response_Incassations(encashments.Encashment.ToDictionary(e => e.Time, e => true));
				case Request_IncassationsCoin encashments:
					return new Response_IncassationsCoin(encashments.Encashment.ToDictionary(e => e.Time, e => true));
				case Request_OnlineCheck check:
					bool found = InputChecker.IsOnlyDigits(check.AccountNumber);
					return new Response_OnlineCheck(found, found ? "Счет найден" : "Счет не найден");
				case Request_AgentDetails _:
					return new Response_AgentDetails(new Dictionary<string, string> { { "name", "ООО \"Агент\"" }, { "inn", "7701100006" }, { "address", "г. Москва" }, { "phone", "8-800-000-00-00" } });
				case Request_Top5Prov _:
					return new Response_Top5Prov(null, null, null, null, null);
				case Request_ServerDateTime2 _:
					return new Response_ServerDateTime2(DateTime.Now);
				case Request_ServerDateTime _:
					return new Response_ServerDateTime(DateTime.Now);
				case Request_BanProviders _:
					return new Response_BanProviders(new string[0]);
				case Request_CustomProvidersMF2 _:
					return new Response_CustomProvidersMF2(new List<CustomProviderMF2>());
				case Request_ParamsTask _:
					return new Response_ParamsTask(new List<ParamsTaskItem>());
				case Request_Banners _:
					return new Response_Banners(new Dictionary<int, string>(), "banners-0");
				case Request_WhiteList _:
					return new Response_WhiteList(new string[0]);
				case Request_BannersBinding _:
					return new Response_BannersBinding(new Dictionary<long, long>());
				case Request_GetThirdButton _:
					return new Response_GetThirdButton(0);
				case Request_ParamsWork _:
					return new Response_ParamsWork(string.Empty);
				case Request_ThirdButtonTemplate _:
					return new Response_ThirdButtonTemplate(string.Empty, new string[0]);
				case Request_MoreTopProvider _:
					return new Response_MoreTopProvider(new long[0]);
				case Request_RegistrySetting _:
					return new Response_RegistrySetting(string.Empty);
				case Request_BindingsDictionary _:
					return new Response_BindingsDictionary(string.Empty);
				case Request_OnlineFiscalServerIsWork _:
					return new Response_OnlineFiscalServerIsWork(true);
				case Request_CashregisterCheck check:
					return new Response_CashregisterCheck(FiscalAnswer(terminal, terminalId, check.TransactionId, check.Subjects.Sum(s => s.Sum)));
				case Request_NormevoCashregisterCheck check:
					return new Response_NormevoCashregisterCheck(FiscalAnswer(terminal, terminalId, check.TransactionId, check.Subjects.Sum(s => s.Sum + s.CashlessSum)));
				case Request_OnlineFiscalServerSendCheck check:
					return new Response_OnlineFiscalServerSendCheck(FiscalAnswer(terminal, terminalId, check.TransactionId, check.Subjects.Sum(s => s.Sum)));
				case Request_OnlineFiscalServerSendCheckNormevo check:
					return new Response_OnlineFiscalServerSendCheckNormevo(FiscalAnswer(terminal, terminalId, check.TransactionId, check.Subjects.Sum(s => s.Sum + s.CashlessSum)));
				case Request_NormeVo lottery:
					return new Response_NormeVo(Lottery.Answer(lottery.MessageID, lottery.Request));
				case Request_NormeVoPlayer player:
					return new Response_NormeVoPlayer(Lottery.PlayerAnswer(player.PlayerRequestType, player.RequestText));
				default:
					return null;
			}
		}

		/// <summary>
		/// Платеж принимается, если указан провайдер и сумма к зачислению не больше внесенной; списывается с баланса агента
		/// </summary>
		private Response_ProcessPayment AcceptPayments(Terminal terminal, List<SafePayment> payments)
		{
			var answer = new Response_ProcessPayment();
			foreach (var payment in payments)
			{
				if (!terminal.Payments.ContainsKey(payment.Transaction_number))
				{
					if (string.IsNullOrEmpty(payment.Service_id) || payment.Amount_to <= 0 || payment.Amount_to > payment.Amount_from)
					{
						continue;
					}
					terminal.Payments.Add(payment.Transaction_number, payment);
					terminal.Balance -= payment.Amount_to;
					Lottery.Credit(payment.Service_id, payment.Account_number, payment.Amount_to);
				}
				answer.Answer.Add(payment.Transaction_number);
			}
			return answer;
		}

		private static long[] TakeCommands(Terminal terminal)
		{
			var commands = terminal.Commands.ToArray();
			terminal.Commands.Clear();
			return commands;
		}

		/// <summary>
		/// Реквизиты фискального чека в виде key=value;
		/// </summary>
		private static string FiscalAnswer(Terminal terminal, long terminalId, long transactionId, decimal sum)
		{
			int check = ++terminal.Checks;
			long sign = (transactionId * 31 + (long)(sum * 100) + check) % 10000000000;
			return string.Format("rn=0000000001012345;fn=9999078900012345;session=1;check={0};tax=1;fd={0};fp={1};automat={2}", check, sign, terminalId);
		}
	}
}
