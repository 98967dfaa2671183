using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Core.Common;
using Core.Control.Commands;
using Core.Control.Statuses;
using hardware.Common.BillAcceptors;
using hardware.Common.Printers;
using Xunit;

namespace Tests.Core
{
	public class StatusAndCommandTests : IClassFixture<CoreDirectory>
	{
		[Fact]
		public void DeviceStateBecomesTerminalStatus()
		{
			StatusWrapper.Printer = StatusConverter.Convert(PrinterStateEnum.CowerOpened);
			Assert.Equal(StatusEnum.PrinterCowerOpened, StatusWrapper.Printer);
			Assert.False(StatusWrapper.HasFatalStatus);

			StatusWrapper.BillAcceptor = StatusConverter.Convert(BillAcceptorStateEnum.CassetteJammed);
			Assert.Equal(StatusEnum.BillAcceptorJammed, StatusWrapper.BillAcceptor);
			Assert.True(StatusWrapper.HasFatalStatus);

			StatusWrapper.BillAcceptor = StatusConverter.Convert(BillAcceptorStateEnum.Regular);
			StatusWrapper.Printer = StatusEnum.Regular;
			Assert.False(StatusWrapper.HasFatalStatus);
			Assert.Throws<ArgumentException>(() => StatusWrapper.Printer = StatusEnum.NoConnection);
		}

		[Fact]
		public void FiveFailedAttemptsRaiseTheStatusAndASuccessClearsIt()
		{
			var counter = new PayAttemptCounter();
			for (int i = 0; i < 4; i++)
			{
				counter.AddAttempt();
				counter.AddUnsuccessAttempt();
			}
			Assert.False(StatusWrapper.InCommonStatus(StatusEnum.FiveUnsuccessAttempts));

			counter.AddUnsuccessAttempt();
			Assert.True(StatusWrapper.InCommonStatus(StatusEnum.FiveUnsuccessAttempts));

			counter.AddSuccessAttempt();
			Assert.False(StatusWrapper.InCommonStatus(StatusEnum.FiveUnsuccessAttempts));
			counter.AddUnsuccessAttempt();
			Assert.False(StatusWrapper.InCommonStatus(StatusEnum.FiveUnsuccessAttempts));
		}

		[Fact]
		public void CommandIsScheduledAddedAndExecutedOnce()
		{
			int executed = 0;
			CommandExecutor.Initialize(new Dictionary<Command, Func<bool>> { { Command.GetBanners, () => { executed++; return true; } } });
			CommandScheduler.Initialize(new Dictionary<Command, Schedule> { { Command.GetBanners, new Schedule(TimeSpan.FromHours(1)) } });

			// Срабатывание таймера планировщика: команда ставится в очередь
			typeof(CommandScheduler).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });
			Assert.Contains(Command.GetBanners, CommandController.GetCommands());

			CommandExecutor.Execute();
			for (int i = 0; i < 100 && CommandController.GetCommands().Contains(Command.GetBanners); i++)
				Thread.Sleep(50);

			Assert.DoesNotContain(Command.GetBanners, CommandController.GetCommands());
			Assert.Equal(1, executed);

			// Интервал не истек - повторно не планируется
			typeof(CommandScheduler).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });
			Assert.DoesNotContain(Command.GetBanners, CommandController.GetCommands());
		}
	}
}
