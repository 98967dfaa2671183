using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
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
				TemplatesPanel.Children.Add(UIElementHelper.GetPaymentBlock(template, Template_MouseDown));
			}
		}

		private void Template_MouseDown(object sender, MouseButtonEventArgs e)
		{
			OnSelectTemplate?.Invoke((PaymentTemplate)((FrameworkElement)sender).Tag);
		}
	}
}
