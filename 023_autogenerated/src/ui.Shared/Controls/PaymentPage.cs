using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Core.Finances.Commissions.Model;
using GUIModel.Model;
using ui.Shared.Helpers;
using ui.Shared.PageInterfaces;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Страница платежа для тем (подтверждение, внесение денег, готово): провайдер, реквизиты, суммы и комиссия,
	/// текст квитанции и популярные провайдеры; показывается только то, что задала страница-состояние
	/// </summary>
	public class PaymentPage : KioskPage, IConfirmationPage
	{
		private readonly Image providerImage = new Image { Height = 64 };
		private readonly TextBlock providerText = Text(24);
		private readonly StackPanel requisitesPanel = new StackPanel();
		private readonly TextBlock limitsText = Text(18);
		private readonly TextBlock allSumText = Text(24);
		private readonly TextBlock sumText = Text(24);
		private readonly TextBlock commissionText = Text(20);
		private readonly StackPanel commissionPanel = new StackPanel();
		private readonly TextBlock cashlessText = Text(20);
		private readonly FlowDocumentScrollViewer receiptViewer = new FlowDocumentScrollViewer { MaxHeight = 400, Visibility = Visibility.Collapsed };
		private readonly WrapPanel popularsPanel = new WrapPanel { HorizontalAlignment = HorizontalAlignment.Center };

		/// <param name="caption">Заголовок страницы</param>
		/// <param name="buttons">Кнопки страницы: текст и NavigationBarButton или ControlButton</param>
		public PaymentPage(string caption, params object[] buttons)
		{
			var header = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
			header.Children.Add(providerImage);
			header.Children.Add(providerText);

			Body = new StackPanel { Margin = new Thickness(20) };
			StackPanel page = Body;
			TextBlock captionText = Text(28);
			captionText.Text = caption;
			foreach (UIElement element in new UIElement[] { captionText, header, requisitesPanel, limitsText, allSumText, sumText, commissionText, commissionPanel, cashlessText, receiptViewer, popularsPanel, Buttons(buttons) })
			{
				page.Children.Add(element);
			}
			Content = new ScrollViewer { Content = page, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
		}

		/// <summary>
		/// Содержимое страницы сверху вниз; кнопки — последние
		/// </summary>
		protected StackPanel Body { get; private set; }

		public virtual void SetProvider(ProviderElement provider)
		{
			providerText.Text = provider.UIElement.Label;
			providerImage.Source = BitmapLoader.GetProviderImage(provider.UIElement.Image);
		}

		public void SetFormattedNumber(string number)
		{
			SetFields(new Dictionary<string, string> { { "Номер", number } });
		}

		public void SetFields(Dictionary<string, string> fields)
		{
			requisitesPanel.Children.Clear();
			foreach (KeyValuePair<string, string> field in fields)
			{
				TextBlock line = Text(22);
				line.Text = string.Format("{0}: {1}", field.Key, field.Value);
				requisitesPanel.Children.Add(line);
			}
		}

		public void SetPaymentSize(decimal minSum, decimal maxSum)
		{
			limitsText.Text = string.Format("Минимальная сумма платежа {0:0.00} руб., максимальная {1:0.00} руб.", minSum, maxSum);
		}

		public void SetAllSum(decimal value)
		{
			allSumText.Text = string.Format("Внесено: {0:0.00} руб.", value);
		}

		public void SetSum(decimal value)
		{
			sumText.Text = string.Format("Сумма платежа: {0:0.00} руб.", value);
		}

		public void SetCommission(decimal value)
		{
			commissionText.Text = string.Format("Комиссия: {0:0.00} руб.", value);
		}

		public void SetCommissionText(List<CommissionTextDescription> lines, bool showCommission)
		{
			commissionPanel.Children.Clear();
			if (showCommission && lines != null)
			{
				foreach (CommissionTextDescription line in lines)
				{
					TextBlock text = Text(18);
					text.Text = line.Description;
					commissionPanel.Children.Add(text);
				}
			}
		}

		public void SetCashlessText(string text)
		{
			cashlessText.Text = text;
		}

		public virtual void SetReceiptText(IEnumerable<Paragraph> paragraphs)
		{
			if (paragraphs != null)
			{
				var document = new FlowDocument();
				document.Blocks.AddRange(paragraphs.ToList());
				receiptViewer.Document = document;
				receiptViewer.Visibility = Visibility.Visible;
			}
		}

		public void SetPopulars(IEnumerable<ProviderElement> providers)
		{
			ShowElements(popularsPanel, providers == null ? null : providers.Cast<GUIElement>());
		}

		private static TextBlock Text(double size)
		{
			return new TextBlock { FontSize = size, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Margin = new Thickness(0, 3, 0, 3) };
		}
	}
}
