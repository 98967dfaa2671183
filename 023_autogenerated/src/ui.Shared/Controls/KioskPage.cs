using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GUIModel.Model;
using ui.Shared.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Страница киоска в темах: события IPage, которые поднимают кнопки разметки по своему Tag
	/// (кнопка навигации, кнопка управления или элемент каталога)
	/// </summary>
	public class KioskPage : Page, IPage
	{
		public event Action<NavigationBarButton> OnNavigationBarButtonClick;

		public event Action<ControlButton> OnControlButtonClick;

		public event Action<GUIElement> OnUIElementClick;

		protected void Button_Click(object sender, RoutedEventArgs e)
		{
			Raise(((FrameworkElement)sender).Tag);
		}

		/// <summary>
		/// Нажатие на элемент каталога в сетке (UIElementHelper темы)
		/// </summary>
		protected void Element_MouseDown(object sender, MouseButtonEventArgs e)
		{
			Raise(((FrameworkElement)sender).Tag);
		}

		/// <summary>
		/// Поднимает событие IPage по кнопке: NavigationBarButton, ControlButton или GUIElement
		/// </summary>
		protected virtual void Raise(object tag)
		{
			if (tag is NavigationBarButton && OnNavigationBarButtonClick != null)
			{
				OnNavigationBarButtonClick((NavigationBarButton)tag);
			}
			else if (tag is ControlButton && OnControlButtonClick != null)
			{
				OnControlButtonClick((ControlButton)tag);
			}
			else if (tag is GUIElement && OnUIElementClick != null)
			{
				OnUIElementClick((GUIElement)tag);
			}
		}

		/// <summary>
		/// Плитки каталога «Добавить провайдера» и «Я уже платил» поднимают кнопки страницы, а не провайдеров
		/// </summary>
		protected static object CatalogButton(object tag)
		{
			ProviderElement provider = tag as ProviderElement;
			if (provider != null && provider.Provider.ProviderId == "addprv")
			{
				return ControlButton.AddProvider;
			}
			if (provider != null && provider.Provider.ProviderId == "alreadypay")
			{
				return ControlButton.AlreadyPay;
			}
			return tag;
		}

		/// <summary>
		/// Кнопки элементов каталога; отключенные провайдеры скрываются по hideDisabled
		/// </summary>
		protected void ShowElements(Panel panel, IEnumerable<GUIElement> elements, bool hideDisabled = false)
		{
			panel.Children.Clear();
			if (elements == null)
			{
				return;
			}

			foreach (GUIElement element in elements)
			{
				ProviderElement provider = element as ProviderElement;
				if (hideDisabled && provider != null && !provider.Provider.IsEnabled)
				{
					continue;
				}
				panel.Children.Add(ElementButton(element, element.UIElement.Label, element, Button_Click));
			}
		}

		/// <summary>
		/// Кнопка с логотипом элемента каталога и текстом
		/// </summary>
		protected static Button ElementButton(GUIElement element, string text, object tag, RoutedEventHandler handler)
		{
			var content = new StackPanel();
			content.Children.Add(new Image { Source = BitmapLoader.GetProviderImage(element.UIElement.Image), Height = 64 });
			content.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center });

			var button = new Button { Content = content, Tag = tag, Width = 220, MinHeight = 100, Margin = new Thickness(5) };
			button.Click += handler;
			return button;
		}

		/// <summary>
		/// Панель кнопок: пары из текста и NavigationBarButton или ControlButton
		/// </summary>
		protected StackPanel Buttons(object[] buttons)
		{
			var panel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
			for (int i = 0; i + 1 < buttons.Length; i += 2)
			{
				var button = new Button { Content = buttons[i], Tag = buttons[i + 1], Margin = new Thickness(5), Padding = new Thickness(20, 10, 20, 10) };
				button.Click += Button_Click;
				panel.Children.Add(button);
			}
			return panel;
		}

		/// <summary>
		/// Фон страницы из картинки; без файла фон не меняется
		/// </summary>
		protected void SetBackgroundImage(string file)
		{
			ImageSource image = BitmapLoader.GetImage(file);
			if (image != null)
			{
				Background = new ImageBrush(image);
			}
		}
	}
}
