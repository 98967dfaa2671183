using System;
using System.Windows;
using System.Windows.Controls;
using BellaTro.Enums;
using GUIModel.Model;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
	/// <summary>
	/// Условия участия в лотерее (оферта): «Согласен» или назад
	/// </summary>
	public class Offer : Page, IPage
	{
		public event Action<NormeVoControlButton> onControlButtonClick;

		public event Action<NavigationBarButton> OnNavigationBarButtonClick;

		public event Action<ControlButton> OnControlButtonClick;

		public event Action<GUIElement> OnUIElementClick;

		public Offer()
		{
			var text = new TextBlock
			{
				FontSize = 20,
				TextWrapping = TextWrapping.Wrap,
				Margin = new Thickness(20),
				Text = "Покупая лотерейный билет, вы принимаете условия проведения лотереи, установленные ее организатором и оператором. " +
					"Билет участвует в розыгрыше, указанном в квитанции. Выигрыш выплачивается по правилам лотереи на баланс игрока, " +
					"по номеру телефона которого куплен билет. Квитанция о покупке билета является документом, подтверждающим участие в лотерее."
			};

			var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
			var back = new Button { Content = "Назад", FontSize = 20, Margin = new Thickness(5), Padding = new Thickness(15, 8, 15, 8) };
			back.Click += (sender, e) => ControlButtonClick(NormeVoControlButton.Back);
			var agree = new Button { Content = "Согласен", FontSize = 20, Margin = new Thickness(5), Padding = new Thickness(15, 8, 15, 8) };
			agree.Click += (sender, e) => ControlButtonClick(NormeVoControlButton.Next);
			buttons.Children.Add(back);
			buttons.Children.Add(agree);

			var page = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
			page.Children.Add(new TextBlock { Text = "Условия участия в лотерее", FontSize = 28, HorizontalAlignment = HorizontalAlignment.Center });
			page.Children.Add(text);
			page.Children.Add(buttons);
			Content = new ScrollViewer { Content = page, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
		}

		private void ControlButtonClick(NormeVoControlButton button)
		{
			if (onControlButtonClick != null)
			{
				onControlButtonClick(button);
			}
		}
	}
}
