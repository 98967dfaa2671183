using System;
using System.Windows;
using Core.Finances.Encashments;
using Core.Finances.Encashments.Model;

namespace ui.Shared.Admin.Windows
{
	/// <summary>
	/// История инкассаций с печатью выбранной
	/// </summary>
	public partial class EncashmentHistory : Window
	{
		/// <summary>
		/// Нажата печать выбранной инкассации
		/// </summary>
		public event Action<Encashment> OnPrintEncashment = null;

		public EncashmentHistory()
		{
			InitializeComponent();

			EncashmentList.ItemsSource = EncashmentBaseWrapper.GetAllEncashments();
		}

		private void PrintButton_Click(object sender, RoutedEventArgs e)
		{
			Encashment encashment = EncashmentList.SelectedItem as Encashment;
			if (encashment != null && OnPrintEncashment != null)
			{
				OnPrintEncashment(encashment);
			}
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
