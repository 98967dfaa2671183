using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Core.Finances.Payments.Model;
using ui.Shared.Controls;
using ui.Shared.Structs;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
{
	/// <summary>
	/// Копия квитанции прошлого платежа; найденные платежи показываются блоками темы
	/// </summary>
	public class ReceiptCopy : ReceiptCopyPage
	{
		public ReceiptCopy()
			: base("В начало", NavigationBarButton.Menu, "Найти и напечатать", NavigationBarButton.Next)
		{
		}

		public override void ShowReceiptDialog(List<Payment> payments)
		{
			ReceiptPayment = null;
			var dialog = new Window { Title = "Выберите платеж", Width = ActualWidth, SizeToContent = SizeToContent.Height, WindowStartupLocation = WindowStartupLocation.CenterScreen, Topmost = true };
			var blocks = new UniformGrid { Columns = 3 };
			foreach (Payment payment in payments)
			{
				blocks.Children.Add(UIElementHelper.GetPaymentBlock(payment, (sender, e) =>
				{
					ReceiptPayment = (Payment)((FrameworkElement)sender).Tag;
					dialog.Close();
				}));
			}
			var cancel = new Button { Content = "Отмена", HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(5), Padding = new Thickness(20, 10, 20, 10) };
			cancel.Click += (sender, e) => dialog.Close();
			var page = new StackPanel();
			page.Children.Add(blocks);
			page.Children.Add(cancel);
			dialog.Content = page;
			dialog.ShowDialog();
		}
	}
}
