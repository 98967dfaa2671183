using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Core.Finances.Payments.Model;
using ui.Shared.PageInterfaces;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Поиск прошлого платежа по номеру и дате для печати копии квитанции
	/// </summary>
	public class ReceiptCopyPage : NumberPage, IReceiptCopyPage
	{
		private readonly DatePicker datePicker = new DatePicker { SelectedDate = DateTime.Today, FontSize = 24, Margin = new Thickness(0, 10, 0, 0) };

		/// <param name="buttons">Кнопки страницы: текст и NavigationBarButton</param>
		public ReceiptCopyPage(params object[] buttons)
			: base(NumberInput.Text, buttons)
		{
			Body.Children.Insert(1, datePicker);
		}

		public DateTime Date
		{
			get { return datePicker.SelectedDate ?? DateTime.Today; }
		}

		/// <summary>
		/// Платеж, выбранный в ShowReceiptDialog; null, если выбор отменен
		/// </summary>
		public Payment ReceiptPayment { get; protected set; }

		/// <summary>
		/// Выбор одного из найденных платежей
		/// </summary>
		public virtual void ShowReceiptDialog(List<Payment> payments)
		{
			ReceiptPayment = null;
			var dialog = new Window { Title = "Выберите платеж", SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterScreen, Topmost = true };
			var list = new StackPanel { Margin = new Thickness(10) };
			foreach (Payment payment in payments)
			{
				var button = new Button { Content = string.Format("{0:dd.MM.yyyy HH:mm}  {1}  {2:0.00} руб.", payment.PaymentDate, payment.Account, payment.AmountAll), Tag = payment, Margin = new Thickness(5), Padding = new Thickness(20, 10, 20, 10) };
				button.Click += (sender, e) => { ReceiptPayment = (Payment)((Button)sender).Tag; dialog.Close(); };
				list.Children.Add(button);
			}
			var cancel = new Button { Content = "Отмена", Margin = new Thickness(5), Padding = new Thickness(20, 10, 20, 10) };
			cancel.Click += (sender, e) => dialog.Close();
			list.Children.Add(cancel);
			dialog.Content = list;
			dialog.ShowDialog();
		}
	}
}
