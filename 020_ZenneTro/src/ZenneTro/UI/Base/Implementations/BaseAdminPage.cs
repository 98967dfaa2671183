/*
 * Runs the administrator menu page: it creates the page, navigates to it, and turns the page's
 * four button events into device tests, encashment, hopper and dispenser loading, settings removal
 * and application control. The button events do nothing until Inicialize attaches the handlers.
 * Each handler wraps its work in try/catch and logs any exception, so a failing device call does
 * not reach the page. The test flags in Application.AppFlags are shared by the test handlers and
 * BeforeNavigateOnNextPage, which switches off any acceptor a test left running. This class
 * implements IBasePageType directly rather than deriving from BasePageType, so it has no
 * auto-refresh timer.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using Helpers;
using Helpers.Tracing;
using ui.Shared.Admin.Windows;
using ui.Shared.PageInterfaces;
using Core.Checks;
using Core.Control.Commands;
using Core.Control.Statuses;
using Core.Finances.Commissions;
using Core.Finances.Dispenser;
using Core.Finances.Encashments;
using Core.Finances.Encashments.Model;
using Core.Finances.Hopper;
using GUIModel.Model;
using hardware.Common.Enums;
using ZenneTro.UI.Base.Abstractions;
using ui.Shared.Structs.AdminMenu;

using ActionButton = ui.Shared.Structs.AdminMenu.ActionButton;
using ControlButton = ui.Shared.Structs.AdminMenu.ControlButton;

namespace ZenneTro.UI.Base.Implementations
{
	/// <summary>
	/// Реализация базовой страницы с кнопками администратора
	/// </summary>
	internal abstract class BaseAdminPage<T> : IBasePageType where T : Page, IAdminMenu, IDisposable, new()
	{
		/// <summary>
		/// Базовая страница - главная
		/// </summary>
		protected abstract IBaseState IndexPage { get; }
		/// <summary>
		/// Приложение
		/// </summary>
		protected App Application { get; set; }

		/// <summary>
		/// Созданная страница
		/// </summary>
		protected T Page { get; set; }

		/// <summary>
		/// Создаем страницу с кнопками администратора
		/// </summary>
		/// <param name="app">Приложение</param>
		protected BaseAdminPage(App app)
		{
			// The page instance is created once here and reused for every navigation until
			// Dispose.
			Application = app;
			Page = new T();
		}

		/// <summary>
		/// Получить объект страницы
		/// </summary>
		public DependencyObject Dependency => Page;

		#region Методы

		/// <summary>
		/// Ну, наконец-то перейдем к основному делу
		/// </summary>
		public void Navigate()
		{
			// A navigation failure is only logged, so the admin menu stays on whatever page was
			// showing.
			try
			{
				Application.NavigationWnd.Navigate(Page);
			}
			catch (Exception exc)
			{
				Logs.Trace(exc);
			}
		}

		/// <summary>
		/// Подготовка страницы для перехода
		/// </summary>
		public void Inicialize()
		{
			// Each call adds the handlers again, so running Inicialize twice on one instance would
			// make every click act twice.
			Page.OnActionButtonClick += Page_OnActionButtonClick;
			Page.OnControlButtonClick += Page_OnControlButtonClick;
			Page.OnEncashmentButtonClick += Page_OnEncashmentButtonClick;
			Page.OnPrintEncashmentClick += Page_OnPrintEncashmentClick;
		}

		/// <summary>
		/// Все необходимые данные получены
		/// </summary>
		public void DownloadComplete()
		{
		}

		/// <summary>
		/// Вызывается перед тем как переключить страницу
		/// </summary>
		public void BeforeNavigateOnNextPage()
		{
			// Only the acceptors started by the test buttons are switched off, and their flags are
			// cleared so the next test press can start them again.
			if (Application.AppFlags.TestBillAcceptorIsExecuting)
			{
				Application.DeactivateBillAcceptor();
				Application.AppFlags.TestBillAcceptorIsExecuting = false;
			}

			if (Application.AppFlags.TestCoinSolveIsExecuting)
			{
				Application.DeactivateCoinAcceptor();
				Application.AppFlags.TestCoinSolveIsExecuting = false;
			}

			// This blocks the calling thread, repeating the deactivate request once per second
			// until Cashless is null or no operation is in progress.
			if (Application.Cashless != null && Application.Cashless.OperationInProgress)
				do
				{
					Application.DeactivateCashless();
					Thread.Sleep(1000);
				} while (Application.Cashless != null && Application.Cashless.OperationInProgress);
		}

		#endregion Методы

		/// <summary>
		/// Освобождение ресурсов
		/// </summary>
		public void Dispose()
		{
			((IDisposable) Page).Dispose();
		}

		/// <summary>
		/// Обработчик нажатия кнопки действия
		/// </summary>
		protected void Page_OnEncashmentButtonClick(EncashmentTypeEnum obj)
		{
			try
			{
				Logs.Message($"Выбрано действие: Инкассация {obj.GetTypeDescription()}");
				// An empty current encashment makes the button do nothing beyond the first log
				// line: nothing is printed, collected or queued.
				if (!EncashmentBaseWrapper.CurrentEncashment.IsEmpty)
				{
					Logs.Message("Терминал инкассирован");
					// The receipt text is built from the encashment as it stands before Collect is
					// called.
					string text = ChecksWrapper.GetEncashmentText(EncashmentBaseWrapper.CurrentEncashment, obj,
						Application.PerformerName,
						Application.TerminalAddress,
						Application.AdditionalTextOnCheck);
					EncashmentBaseWrapper.Collect(obj);
					Application.Print(text);
					// Queues sending of both encashments and payments after the collection.
					CommandController.AddCommands(Command.SendEncashments, Command.SendPayments);
				}
			}
			catch (Exception exc)
			{
				Logs.Trace("BaseAdminPage<T>.Page_OnEncashmentButtonClick(...)", exc);
			}
		}

		/// <summary>
		/// Обработчик нажатия кнопки действия
		/// </summary>
		protected void Page_OnControlButtonClick(ControlButton obj)
		{
			try
			{
				Logs.Message($"Выбрано действие: {obj.GetTypeDescription()}");
				// The log line is written before the branch, so every press is logged, including
				// presses the user later cancels in a dialog.
				switch (obj)
				{
					case ControlButton.Update:
						Logs.Message("Оставляем задание на запуск обновления");
						CommandController.AddCommand(Command.Update);
						break;
					case ControlButton.Restart:
						if (MessageBox.Show("Вы действительно хотите перезапустить приложение?", "Внимание!",
							    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
						{
							Logs.Message("Оставляем задание на перезапуск клиента");
							Application.ReStartClient(false);
						}

						break;
					case ControlButton.DeleteSettings:
						// The dialog returns None when nothing is chosen, and then no confirmation
						// is asked and nothing is deleted.
						SettingsType settingsType = new SettingsDlg().ShowDlg();
						if (settingsType != SettingsType.None)
							if (MessageBox.Show($"Вы действительно хотите удалить {settingsType.GetTypeDescription()}?",
								    "Внимание!",
								    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
							{
								MessageBox.Show(
									$"{settingsType.GetTypeDescription()} были удалены! После того как работа ZenneTro будет остановлена, запустите Configurator.exe и введите новые настройки.",
									"Внимание!",
									MessageBoxButton.OK, MessageBoxImage.Warning);
								// The warning that the settings were removed is shown before
								// DeleteSettings actually runs.
								Application.DeleteSettings(settingsType);
							}

						break;
					case ControlButton.LaunchConfigurator:
						if (MessageBox.Show(
							"Вы действительно хотите прекратить работу ZenneTro и запустить Configurator?", "Внимание!",
							MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
						{
							// The Configurator is launched first and ZenneTro is stopped
							// afterwards, both only on a Yes answer.
							Application.LaunchConfigurator();
							Application.StopZenneTro();
						}

						break;
					case ControlButton.Close:
						Logs.Message("Выход из меню администратора");
						// Leaving the menu works by assigning the main page type to
						// Application.CurrentPageType rather than by navigating directly.
						Application.CurrentPageType = IndexPage;
						break;
					case ControlButton.Exit:
						if (MessageBox.Show("Вы действительно хотите прекратить работу приложения?", "Внимание!",
							    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
						{
							Application.StopZenneTro();
						}

						break;
				}
			}
			catch (Exception exc)
			{
				Logs.Trace("BaseAdminPage<T>.Page_OnControlButtonClick(...)", exc);
			}
		}

		/// <summary>
		/// Обработчик нажатия кнопки действия
		/// </summary>
		protected void Page_OnActionButtonClick(ActionButton obj)
		{
			try
			{
				// These guards return before anything is logged. The bill acceptor and printer
				// tests are ignored while their status shows a stacked bill or a finished test
				// print. The coin, hopper, dispenser and cashless actions require the matching
				// device flag in the common status.
				if (obj == ActionButton.TestBillAcceptor && StatusWrapper.BillAcceptor == Core.Control.Statuses.StatusEnum.BillAcceptorBillStacked)
				{
					return;
				}
				if (obj == ActionButton.TestPrinter && StatusWrapper.Printer == Core.Control.Statuses.StatusEnum.PrinterTestComplete)
				{
					return;
				}
				if (obj == ActionButton.TestCoinSolve && !StatusWrapper.InCommonStatus(Core.Control.Statuses.StatusEnum.HasCoinSolve))
				{
					return;
				}
				if (obj == ActionButton.TestCoinHopper && !StatusWrapper.InCommonStatus(Core.Control.Statuses.StatusEnum.HasCoinHopper))
				{
					return;
				}
				if (obj == ActionButton.EmptyCoinHopper && !StatusWrapper.InCommonStatus(Core.Control.Statuses.StatusEnum.HasCoinHopper))
				{
					return;
				}
				if (obj == ActionButton.UploadCoinHopper && !StatusWrapper.InCommonStatus(Core.Control.Statuses.StatusEnum.HasCoinHopper))
				{
					return;
				}
				if (obj == ActionButton.TestDispenser && !StatusWrapper.InCommonStatus(Core.Control.Statuses.StatusEnum.HasDispenser))
				{
					return;
				}
				if (obj == ActionButton.UploadDispenser && !StatusWrapper.InCommonStatus(Core.Control.Statuses.StatusEnum.HasDispenser))
				{
					return;
				}
				if (obj == ActionButton.TestCashless && !StatusWrapper.InCommonStatus(Core.Control.Statuses.StatusEnum.HasCashless))
				{
					return;
				}
				// Reached only when the chosen action passed its guard.
				Logs.Message($"Выбрано действие: {obj.GetTypeDescription()}");
				switch (obj)
				{
					#region Тиза кассы

					// The flag stops a second press from activating the coin acceptor again while
					// a test is running; BeforeNavigateOnNextPage clears it.
					case ActionButton.TestCoinSolve:
						if (!Application.AppFlags.TestCoinSolveIsExecuting)
						{
							Application.AppFlags.TestCoinSolveIsExecuting = true;
							Logs.Message("Монетоприемнику дана команда активации. Убедитесь в его работоспособности");
							Application.ActivateCoinAcceptor();
						}

						break;
					case ActionButton.TestBillAcceptor:
						if (!Application.AppFlags.TestBillAcceptorIsExecuting)
						{
							Application.AppFlags.TestBillAcceptorIsExecuting = true;
							Logs.Message("Купюроприемнику дана команда активации. Убедитесь в его работоспособности");
							Application.ActivateBillAcceptor();
						}

						break;
					case ActionButton.TestPrinter:
						Application.TestPrinter();
						Logs.Message("Тестовая печать выполнена. Убедитесь, что тестовый чек распечатан");
						break;
					// Requests a single coin from the hopper as a visible check that it works.
					case ActionButton.TestCoinHopper:
						Logs.Message("Хопперу дана команда выдать 1 монету. Убедитесь в его работоспособности");
						Application.DispenseCoins(1);
						break;
					case ActionButton.TestDispenser:
						Logs.Message(
							"Диспенсеру дана команда выдать по 1 купюре из каждой кассеты. Убедитесь в его работоспособности");
						// One bill is requested from each cassette by index, 0 to CassetesCount -
						// 1; with zero cassettes nothing is dispensed.
						for (int index = 0; index < Application.Dispenser.CassetesCount; index++)
						{
							Application.DispenseBills(1, index);
						}

						break;
					case ActionButton.TestNetwork:
						// The network test runs through the delegate's BeginInvoke, so the handler
						// returns without waiting for it.
						new Action(Application.TestNetwork).BeginInvoke(null, null);
						break;
					case ActionButton.TestCashless:
						// Random.Next(1, 6) yields an integer from 1 to 5 inclusive, which is
						// passed to ActivateCashless.
						Random rnd = new Random();
						int r = rnd.Next(1, 6);
						Application.ActivateCashless(r);
						break;

					#endregion Тиза кассы

					#region Действия для Сведения

					case ActionButton.UploadCoinHopper:
						DigitDlg clearCoinsDlg = new DigitDlg("Укажите количество вносимых монет", 1000);
						bool? boo = clearCoinsDlg.ShowDialog();
						if (boo == true)
						{
							// Only a confirmed dialog with a positive value changes the hopper
							// count; cancel or zero leaves it untouched.
							if (clearCoinsDlg.Value > 0)
							{
								HopperWrapper.AddCoins(clearCoinsDlg.Value);
							}
						}

						break;
					case ActionButton.EmptyCoinHopper:
						if (MessageBox.Show("Вы действительно хотите опустошить хоппер?", "Внимание",
							    MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
						{
							Logs.Message("Хопперу дана команда выдать все монеты");
							// Starting at 1 makes the loop run at least once. It stops when a
							// request of 1000 returns 0 dispensed coins or when the hopper model
							// reads None.
							int dispatchedCoins = 1;
							while (dispatchedCoins > 0)
							{
								//будем выдавать по 1000 монет, пока хоппер не выдаст все монеты
								dispatchedCoins = Application.DispenseCoins(1000);
								//выход из цикла в случае ошибки хоппера
								if (Application.CoinHopper.HopperModel == CoinHopperModel.None)
								{
									dispatchedCoins = 0;
								}
							}

							HopperWrapper.AddCoins(-2147483647);
						}

						break;
					case ActionButton.UploadDispenser:
						// Only cassette index 0 is set here, which is the cassette the dialog text
						// calls №1.
						DigitDlg addBillsDlg = new DigitDlg("Укажите количество купюр в кассете №1", 500);
						bool? boob = addBillsDlg.ShowDialog();
						if (boob == true)
						{
							if (addBillsDlg.Value > 0)
							{
								// Cancel or a zero value leaves the stored bill count unchanged.
								DispenserWrapper.SetBillsInCassete(addBillsDlg.Value, 0);
							}
						}

						break;
					case ActionButton.DumpCashless:
						EncashmentBaseWrapper.DumpCashless();
						break;

						#endregion Действия для Сведения
				}
			}
			catch (Exception exc)
			{
				Logs.Trace("BaseAdminPage<T>.Page_OnActionButtonClick(...)", exc);
			}
		}

		/// <summary>
		/// Обработчик нажатия кнопки печати чека
		/// </summary>
		protected void Page_OnPrintEncashmentClick(Encashment obj)
		{
			try
			{
				Logs.Message("Выбрано действие: печать дубликата чека инкассации");

				// This overload takes the chosen past encashment and no encashment type, and
				// nothing is collected or queued, so it only reprints.
				string text = ChecksWrapper.GetEncashmentText(obj, Application.PerformerName,
					Application.TerminalAddress,
					Application.AdditionalTextOnCheck);
				// Printing runs through BeginInvoke, so the handler returns before the print
				// finishes and print errors are not caught by this try block.
				new Action<string>(Application.Print).BeginInvoke(text, null, null);
			}
			catch (Exception exc)
			{
				Logs.Trace("BaseAdminPage<T>.Page_OnPrintEncashmentClick(...)", exc);
			}
		}
	}
}
