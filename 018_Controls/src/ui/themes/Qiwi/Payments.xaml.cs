using System;
using System.Collections.Generic;
using System.Windows;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
{
	/// <summary>
	/// Шаблоны прошлых платежей по номеру телефона
	/// </summary>
	public partial class Payments : KioskPage, IPaymentsPage
	{
		public event Action<PaymentTemplate> OnSelectTemplate;

		public Payments()
		{
			InitializeComponent();
		}

		public void SetTemplates(List<PaymentTemplate> templates)
		{
			TemplatesPanel.Children.Clear();
			foreach (PaymentTemplate template in templates)
			{
				string text = string.Format("{0}\n{1}", template.Provider.UIElement.Label, template.Requisites);
				TemplatesPanel.Children.Add(ElementButton(template.Provider, text, template, Template_Click));
			}
		}

		private void Template_Click(object sender, RoutedEventArgs e)
		{
			OnSelectTemplate?.Invoke((PaymentTemplate)((FrameworkElement)sender).Tag);
		}
	}
}
