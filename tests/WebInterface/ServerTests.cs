using System;
using System.Collections.Generic;
using System.ServiceModel;
using BellaTro.Enums;
using BellaTro.RequestResponse;
using BellaTro.Static;
using ClientServer;
using Helpers.Crypto;
using RouterStandIn;
using WebInterface;
using WebInterface.Exceptions;
using Xunit;

namespace Tests.WebInterface
{
	/// <summary>
	/// Стенд сервера платежей на 127.0.0.1 (адрес end2 из конфигурации тестов); end1 - мертвый адрес
	/// </summary>
	public sealed class StandInServer : IDisposable
	{
		public const long TerminalId = 1000001;

		public readonly Router Router = new Router();
		private readonly ServiceHost host;

		public StandInServer()
		{
			Router.AddTerminal(TerminalId, "kiosk", "secret");
			host = Router.Host(Router, 47812);
		}

		public void Dispose()
		{
			host.Close();
		}
	}

	public class ServerTests : IClassFixture<StandInServer>
	{
		private readonly StandInServer server;

		public ServerTests(StandInServer server)
		{
			this.server = server;
		}

		/// <summary>
		/// Клиент так, как его создает киоск: ключи подписи выводятся из пароля терминала
		/// </summary>
		private static WebServiceWrapper Client(string password, ProxyBuilder builder = null)
		{
			string passwordHash = MD5HashHelper.GetMD5Hash(password);
			string half = passwordHash.Substring(0, passwordHash.Length / 2);
			string objectPassword = MD5HashHelper.GetMD5Hash(MD5HashHelper.GetMD5Hash(half) + "<SELF_SIGNED_OBJECT_SALT>");
			string signPassword = MD5HashHelper.GetMD5Hash(MD5HashHelper.GetMD5Hash(half + "<SIGN_SALT>"));
			return new WebServiceWrapper(builder ?? new ProxyBuilder(), new ProxyDestroyer(), "Integrator 4.7.9.44 RU", "kiosk", password, StandInServer.TerminalId, signPassword, objectPassword);
		}

		private static long[] Ping(WebServiceWrapper client)
		{
			return client.Ping21(new long[] { 0 }, 0, 0, 0, 0, "4.7", "Regional", 0, 0);
		}

		[Fact]
		public void PingFallsOverToEnd2AndGetsQueuedCommands()
		{
			var builder = new ProxyBuilder();
			var client = Client("secret", builder);
			server.Router.QueueCommand(StandInServer.TerminalId, 5);
			server.Router.QueueCommand(StandInServer.TerminalId, 12);

			Assert.Equal(new long[] { 5, 12 }, Ping(client));
			Assert.Equal("http://127.0.0.1:47812/Router", builder.Adress);
			Assert.Empty(Ping(client));
		}

		[Fact]
		public void PaymentsAreAcceptedAndBalanceIsRaised()
		{
			var client = Client("secret");
			decimal balance = 0;
			client.onServerGetBalance += (value, overdraft) => balance = value;
			var good = new SafePayment(700001, "2504", "8001234567", 100, 95, 1, DateTime.Now, StandInServer.TerminalId, "", "", "", "");
			var bad = new SafePayment(700002, "2504", "8001234567", 100, 150, 2, DateTime.Now, StandInServer.TerminalId, "", "", "", "");
			Assert.Equal(new List<long> { 700001 }, client.SendPayments(new[] { good, bad }));
			Assert.Equal(server.Router.Balance(StandInServer.TerminalId), balance);

			// Повторно отправленный платеж снова подтверждается
			Assert.Equal(new List<long> { 700001 }, client.SendPayments(new[] { good }));
		}

		[Fact]
		public void BadSignatureAsksForNewAuthorization()
		{
			var client = Client("wrong password");
			int code = -1;
			client.onServerAnswerReturned += result => code = result;

			Assert.Throws<NoSuccessCallException>(() => client.GetServerTime());
			Assert.Equal(Router.BadSignature, code);

			var authorization = Client("secret").Authorize("unique-key");
			Assert.True(authorization.ResultOfCheck);
		}

		[Fact]
		public void LotteryDrawIsLoadedFromTheGateway()
		{
			var client = Client("secret");

			string answer = client.SendNormeVoRequest(StandInServer.TerminalId, NormeVoRequest.GetDraw, NormeVoRequestBuilder.DrawGameRequest(NormeVoGame.Top3));

			Assert.True(NormeVoDrawLoader.Load(NormeVoGame.Top3, answer));
			Assert.True(LotteryDraws.DrawsWasLoaded);
			Assert.Equal(new[] { 1, 2, 5, 10 }, LotteryDraws.Top3Draw.MultipleDraws);

			// Ответ с ошибкой тираж не меняет
			long number = LotteryDraws.Top3Draw.DrawNumber;
			Assert.False(NormeVoDrawLoader.Load(NormeVoGame.Top3, "RESULT=3&MESSAGE=\"Нет тиража\""));
			Assert.Equal(number, LotteryDraws.Top3Draw.DrawNumber);
		}
	}
}
