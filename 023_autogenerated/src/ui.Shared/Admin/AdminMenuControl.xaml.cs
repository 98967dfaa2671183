/*
 * Shows the terminal's admin menu: device states, status messages, counters for coins and
 * banknotes, and a live log. Button clicks either go out through the public events or are handled
 * here. Collect picks an encashment type before raising OnEncashmentButtonClick. Encashment
 * history opens a modal window whose print requests are passed on through OnPrintEncashmentClick.
 * Static status, encashment and payment events all lead to one full redraw, queued on this
 * control's dispatcher. Log messages are also appended through the dispatcher, and a click toggles
 * auto-scroll.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Core.Control.Statuses;
using Core.Finances.Dispenser;
using Core.Finances.Encashments;
using Core.Finances.Encashments.Model;
using Core.Finances.Hopper;
using Core.Finances.Payments;
using global::Helpers;
using global::Helpers.Tracing;
using ui.Shared.Admin.Controls;
using ui.Shared.Admin.Windows;
using ui.Shared.Helpers;
using ui.Shared.Structs.AdminMenu;

namespace ui.Shared.Admin
{
	/// <summary>
	/// Логика взаимодействия для AdminMenuControl.xaml
	/// </summary>
	public partial class AdminMenuControl : UserControl
	{
		#region Событийные методы

		/// <summary>
		/// Метод вызывается, если была нажата кнопка контроля
		/// </summary>
		public event Action<ControlButton> OnControlButtonClick = null;

		/// <summary>
		/// Метод вызывается, если была нажата кнопка действий
		/// </summary>
		public event Action<ActionButton> OnActionButtonClick = null;

		/// <summary>
		/// Метод вызывается, если была нажата кнопка инкассации
		/// </summary>
		public event Action<EncashmentTypeEnum> OnEncashmentButtonClick = null;

		/// <summary>
		/// Метод вызывается, если была нажата кнопка печати инкассации (в истории инкассации)
		/// </summary>
		public event Action<Encashment> OnPrintEncashmentClick = null;

		#endregion

		#region Приватные свойства

		/// <summary>
		/// Builds the version label from the entry assembly, padding the minor number to two digits
		/// (version 3.5 shows as 3.05); any exception while reading it gives "Unknown".
		/// </summary>
		private String SoftwareVersion
		{
			get
			{
				try
				{
					Version version = Assembly.GetEntryAssembly().GetName().Version;
					return String.Format("ZenneTro {0}.{1}", version.Major, version.Minor.ToString("00"));
				}
				catch
				{
					return "Unknown";
				}
			}
		}

		#endregion

		#region Приватные свойства

		/// <summary>
		/// Признак автоматической прокрутки логов
		/// </summary>
		private Boolean AutoScrollLog { get; set; }

		#endregion

		#region Конструктор

		public AdminMenuControl()
		{
			// Named elements exist only after InitializeComponent, so every step below must follow
			// it.
			InitializeComponent();
			SoftVersion.Content = SoftwareVersion;

			InitializeButtons();
			InitializeLogs();

			// Draws once up front; the subscriptions below only trigger redraws on later changes.
			DrawTerminalState(); //Рисовать состояние терминала
			StatusWrapper.OnChangeStatuses += new Action(StatusWrapper_OnChangeStatuses);
			EncashmentBaseWrapper.NotRegisteredCountChange += new Action<int>(NotRegisteredCountChange);
			// Both counter events go to the same handler, which ignores the count and redraws
			// everything.
			PaymentBaseWrapper.NotSendedCountChange += new Action<int>(NotRegisteredCountChange);
		}

		#endregion

		public void SetBackground(Brush brush)
		{
			MainGrid.Background = brush;
			Separator.Fill = brush;
		}

		#region Приватные методы

		/// <summary>
		/// Rebuilds the whole status area from the static wrappers on each call. Any exception ends
		/// the redraw silently at that step, so elements not yet reached keep their previous
		/// content.
		/// </summary>
		private void DrawTerminalState()
		{
			try
			{
				// Indexes 0 to 6 are read, so at least seven entries are expected; with fewer, the
				// index throws and the catch below skips the rest.
				var statusStringes = StatusWrapper.GetHardwareStates();
				Device1.Text = statusStringes[0];
				Device2.Text = statusStringes[1];
				Device3.Text = statusStringes[2];
				Device4.Text = statusStringes[3];
				Device5.Text = statusStringes[4];
				Device6.Text = statusStringes[5];
				Device7.Text = statusStringes[6];

				// The panel is cleared first so repeated redraws don't pile up duplicate status
				// lines.
				StatusPanel.Children.Clear();

				if (PaymentBaseWrapper.NotSendedCount != 0)
				{
					TerminalStatusControl notSendedStatuses = new TerminalStatusControl(AdminMenuStatusType.Info, String.Format("Накопил {0} неотправленных платежей", PaymentBaseWrapper.NotSendedCount));
					StatusPanel.Children.Add(notSendedStatuses);
				}

				if (EncashmentBaseWrapper.NotRegisteredCount != 0)
				{
					TerminalStatusControl notRegisteredInformation = new TerminalStatusControl(AdminMenuStatusType.Info, String.Format("Накопил {0} незарегистрированных инкассаций", EncashmentBaseWrapper.NotRegisteredCount));
					StatusPanel.Children.Add(notRegisteredInformation);
				}
				
				foreach (StatusEnum status in StatusWrapper.CommonStatuses)
				{
					// Statuses that map to Invisible are skipped; all others get one line each,
					// after the two counter lines.
					AdminMenuStatusType statusType = StatusHelper.GetAdminMenuStatusType(status);
					if (statusType != AdminMenuStatusType.Invisible)
					{
						TerminalStatusControl control = new TerminalStatusControl(statusType, EnumHelper.GetTypeDescription(status));
						StatusPanel.Children.Add(control);
					}
				}

				HopperLabel.Content = String.Format("Монет в хоппере: {0} шт.", HopperWrapper.GetCoinsCount());
				// Only the first cassette's count is shown.
				DispenserLabel.Content = String.Format("Купюр в кассете №1: {0} шт.", DispenserWrapper.GetBillsCount()[0]);
				CashlessLabel.Content = String.Empty;
			}
			catch { }
		}

		/// <summary>
		/// Метод инициализирует кнопки
		/// </summary>
		private void InitializeButtons()
		{
			ControlButton1.Initialize(Structs.AdminMenu.ControlButton.Update, ControlButton_OnClick);
			ControlButton2.Initialize(Structs.AdminMenu.ControlButton.Restart, ControlButton_OnClick);
			ControlButton3.Initialize(Structs.AdminMenu.ControlButton.DeleteSettings, ControlButton_OnClick);
			ControlButton4.Initialize(Structs.AdminMenu.ControlButton.LaunchConfigurator, ControlButton_OnClick);
			ControlButton5.Initialize(Structs.AdminMenu.ControlButton.Close, ControlButton_OnClick);
			ControlButton6.Initialize(Structs.AdminMenu.ControlButton.Exit, ControlButton_OnClick);

			TestButton1.Initialize(Structs.AdminMenu.ActionButton.TestBillAcceptor, ActionButton_OnClick);
			TestButton2.Initialize(Structs.AdminMenu.ActionButton.TestPrinter, ActionButton_OnClick);
			TestButton3.Initialize(Structs.AdminMenu.ActionButton.TestCoinSolve, ActionButton_OnClick);
			TestButton4.Initialize(Structs.AdminMenu.ActionButton.TestNetwork, ActionButton_OnClick);
			TestButton5.Initialize(Structs.AdminMenu.ActionButton.TestCoinHopper, ActionButton_OnClick);
			TestButton6.Initialize(Structs.AdminMenu.ActionButton.TestDispenser, ActionButton_OnClick);
			TestButton7.Initialize(Structs.AdminMenu.ActionButton.TestCashless, ActionButton_OnClick);

			// The hopper, dispenser and cashless tabs are hidden when the matching capability
			// status is absent. Their buttons are still initialized below either way.
			if (!StatusWrapper.InCommonStatus(StatusEnum.HasCoinHopper))
			{
				HopperTab.Visibility = Visibility.Collapsed;
			}

			if (!StatusWrapper.InCommonStatus(StatusEnum.HasDispenser))
			{
				DispenserTab.Visibility = Visibility.Collapsed;
			}

			if (!StatusWrapper.InCommonStatus(StatusEnum.HasCashless))
			{
				CashlessTab.Visibility = Visibility.Collapsed;
			}

			CollectButton.Initialize(ActionButton.Collect, ActionButton_OnClick);
			HopperEmptyButton.Initialize(ActionButton.EmptyCoinHopper, ActionButton_OnClick);
			HopperUploadButton.Initialize(ActionButton.UploadCoinHopper, ActionButton_OnClick);
			DispenserUploadButton.Initialize(ActionButton.UploadDispenser, ActionButton_OnClick);
			CashlessDumpButton.Initialize(ActionButton.DumpCashless, ActionButton_OnClick);
			EncasmentHistoryButton.Initialize(ActionButton.EncashmentHistory, ActionButton_OnClick);
		}

		/// <summary>
		/// Метод инициализирует логи
		/// </summary>
		private void InitializeLogs()
		{
			AutoScrollLog = true; //Включаем автоскроллинг
			AutoScrollImage.Source = BitmapLoader.GetImage("CheckOn.png");
			// Seeds the view with the current log text before subscribing, so later messages are
			// appended after it.
			LogTextBlock.Text = Logs.GetCurrentLogText(500);
			LogScrollViewer.ScrollToEnd();

			Logs.OnAddingMessage += Logs_OnAddingMessage;
		}

		/// <summary>
		/// Метод срабатывает при нажатии кнопки действий
		/// </summary>
		/// <param name="obj">Тип кнопки</param>
		private void ActionButton_OnClick(ActionButton obj)
		{
			// Collect is handled here: an empty encashment gets a warning box, and nothing is
			// raised when no one listens to OnEncashmentButtonClick.
			if (obj == ActionButton.Collect)
			{
				if (EncashmentBaseWrapper.CurrentEncashment.IsEmpty)
				{
					System.Windows.Forms.MessageBox.Show("Невозможно инкассировать пустой терминал!", "Внимание", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				}
				else if (OnEncashmentButtonClick != null)
				{
					CurrentEncashment encashment = EncashmentBaseWrapper.CurrentEncashment;
					// The type dialog appears only when both banknotes and coins are present. A
					// dialog result other than the three listed cases raises nothing.
					if (encashment.BanknoteCount != 0 && encashment.CoinCount != 0)
					{
						EncashmentButtonType button = new EncashmentTypeDlg().ShowDlg();
						switch (button)
						{
							case EncashmentButtonType.Banknotes:
								OnEncashmentButtonClick(EncashmentTypeEnum.OnlyBillAcceptor);
								break;

							case EncashmentButtonType.Coins:
								OnEncashmentButtonClick(EncashmentTypeEnum.OnlyCoinAcceptor);
								break;

							case EncashmentButtonType.BanknotesAndCoins:
								OnEncashmentButtonClick(EncashmentTypeEnum.Full);
								break;
						}
					}
					else
					{
						// Here only one kind is non-zero. For example, BanknoteCount 3 and
						// CoinCount 0 gives OnlyBillAcceptor, and BanknoteCount 0 gives
						// OnlyCoinAcceptor.
						EncashmentTypeEnum type = encashment.BanknoteCount != 0 ? EncashmentTypeEnum.OnlyBillAcceptor : EncashmentTypeEnum.OnlyCoinAcceptor;
						OnEncashmentButtonClick(type);
					}

					// Queues a full redraw so the status area and encashment panel show the state
					// after the request.
					StatusWrapper_OnChangeStatuses();
				}
			}
			else
			{
				if (obj == ActionButton.EncashmentHistory)
				{
					// History is handled locally in a modal window; only its print requests leave
					// this control.
					EncashmentHistory encashmentHistoryWindow = new EncashmentHistory();
					encashmentHistoryWindow.OnPrintEncashment += new Action<Encashment>(historyWindow_OnPrintEncashment);
					encashmentHistoryWindow.ShowDialog();
				}
				else
				{
					if (OnActionButtonClick != null)
					{
						OnActionButtonClick(obj);
					}
				}
			}
			
			// These counters are refreshed after every action click, since hopper and dispenser
			// operations can change them.
			HopperLabel.Content = String.Format("Монет в хоппере: {0} шт.", HopperWrapper.GetCoinsCount());
			DispenserLabel.Content = String.Format("Купюр в кассете №1: {0} шт.", DispenserWrapper.GetBillsCount()[0]);
			CashlessLabel.Content = String.Empty;
		}

		/// <summary>
		/// Метод срабатывает при нажатии кнопки контроля
		/// </summary>
		/// <param name="obj">Тип кнопки</param>
		private void ControlButton_OnClick(ControlButton obj)
		{
			if (OnControlButtonClick != null)
			{
				OnControlButtonClick(obj);
			}
		}

		#endregion

		#region MouseDown

		private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// Each click flips auto-scroll and swaps the check icon to match.
			AutoScrollLog = !AutoScrollLog;
			String pict = AutoScrollLog ? "CheckOn.png" : "CheckOff.png";
			AutoScrollImage.Source = BitmapLoader.GetImage(pict);
		}

		#endregion

		#region Логи

		private void Logs_OnAddingMessage(String message)
		{
			// Marshals onto the control's dispatcher so the text block is only touched on its own
			// thread, whichever thread raises the log event.
			Dispatcher.BeginInvoke(new ThreadStart(() =>
			{
				LogTextBlock.Text += message;

				// With auto-scroll off, the text still grows but the view stays where the user
				// left it.
				if (AutoScrollLog)
				{
					LogScrollViewer.ScrollToEnd();
				}
			}));
		}

		#endregion

		private void StatusWrapper_OnChangeStatuses()
		{
			// The redraw is queued rather than run inline, because callers include static events
			// that may fire on other threads.
			Dispatcher.BeginInvoke(new ThreadStart(() =>
			{
				DrawTerminalState();
				EncashmentPanel.Redraw();
			}));
		}

		private void historyWindow_OnPrintEncashment(Encashment obj)
		{
			if (OnPrintEncashmentClick != null)
			{
				OnPrintEncashmentClick.Invoke(obj);
			}
		}

		private void NotRegisteredCountChange(Int32 obj)
		{
			StatusWrapper_OnChangeStatuses();
		}
	}
}
