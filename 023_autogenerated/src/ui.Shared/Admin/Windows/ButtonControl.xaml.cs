/*
 * A settings button tile: Initialize stores the settings type in the grid's Tag and sets the text
 * and icon for it. A mouse press then raises OnButtonClick with that stored type. Until Initialize
 * runs, Tag is null and presses are ignored.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using global::Helpers;
using ui.Shared.Helpers;
using ui.Shared.Structs.AdminMenu;

namespace ui.Shared.Admin.Windows
{
	/// <summary>
	/// Логика взаимодействия для ButtonControl.xaml
	/// </summary>
	public partial class ButtonControl : UserControl
	{
		#region Приватные свойства

		/// <summary>
		/// Словарь связок для иконок
		/// </summary>
		private Dictionary<SettingsType, String> Images { get; set; }

		#endregion

		#region Публичные события

		public event Action<SettingsType> OnButtonClick = null; 

		#endregion

		public ButtonControl()
		{
			InitializeComponent();
			// Exactly four settings types have icons; Initialize looks its argument up here.
			Images = new Dictionary<SettingsType, String>
			{
				{SettingsType.AuthorizeData, "Login.png"},
				{SettingsType.Hardware, "Hardware.png"},
				{SettingsType.Network, "Network.png"},
				{SettingsType.HardwareAndNetwork, "HardwareAndNetwork.png"},
			};
		}

		/// <summary>
		/// Метод инциализирует кнопку
		/// </summary>
		/// <param name="type">Тип кнопки</param>
		public void Initialize(SettingsType type)
		{
			ButtonGrid.Tag = type;
			ButtonText.Text = EnumHelper.GetTypeDescription(type);
			// A type missing from Images makes this lookup throw KeyNotFoundException.
			ButtonImage.Source = BitmapLoader.GetImage(Images[type]);
		}

		private void ButtonGrid_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (OnButtonClick != null && ButtonGrid.Tag != null)
			{
				// The type comes back from Tag, so the event carries whatever Initialize last
				// stored.
				OnButtonClick((SettingsType)ButtonGrid.Tag);
			}
		}
	}
}
