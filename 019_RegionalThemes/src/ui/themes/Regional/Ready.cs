using System.Collections.Generic;
using System.Windows.Documents;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.themes.Regional.Controls;

namespace ui.themes.Regional
{
	/// <summary>
	/// Платеж принят: квитанция в ReceiptControl темы и популярные провайдеры
	/// </summary>
	public class Ready : PaymentPage, IReadyPage
	{
		private readonly ReceiptControl receipt = new ReceiptControl();

		public Ready()
			: base("Платеж принят", "В начало", NavigationBarButton.Menu)
		{
			Body.Children.Insert(Body.Children.Count - 1, receipt);
		}

		public override void SetReceiptText(IEnumerable<Paragraph> paragraphs)
		{
			if (paragraphs != null)
			{
				receipt.ReceiptText = paragraphs;
			}
		}
	}
}
