using System;
using System.Windows.Controls;
using Core.Finances.Encashments.Model;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs.AdminMenu;

namespace ui.Shared.Admin
{
	/// <summary>
	/// Страница админ-меню тем: показывает AdminMenuControl и передает его события, пока не освобождена
	/// </summary>
	public class AdminMenuPage : Page, IAdminMenu, IDisposable
	{
		private readonly AdminMenuControl menu = new AdminMenuControl();

		public event Action<ControlButton> OnControlButtonClick;

		public event Action<ActionButton> OnActionButtonClick;

		public event Action<EncashmentTypeEnum> OnEncashmentButtonClick;

		public event Action<Encashment> OnPrintEncashmentClick;

		public AdminMenuPage()
		{
			Content = menu;
			menu.OnControlButtonClick += Menu_OnControlButtonClick;
			menu.OnActionButtonClick += Menu_OnActionButtonClick;
			menu.OnEncashmentButtonClick += Menu_OnEncashmentButtonClick;
			menu.OnPrintEncashmentClick += Menu_OnPrintEncashmentClick;
		}

		public void Dispose()
		{
			menu.OnControlButtonClick -= Menu_OnControlButtonClick;
			menu.OnActionButtonClick -= Menu_OnActionButtonClick;
			menu.OnEncashmentButtonClick -= Menu_OnEncashmentButtonClick;
			menu.OnPrintEncashmentClick -= Menu_OnPrintEncashmentClick;
		}

		private void Menu_OnControlButtonClick(ControlButton button)
		{
			OnControlButtonClick?.Invoke(button);
		}

		private void Menu_OnActionButtonClick(ActionButton button)
		{
			OnActionButtonClick?.Invoke(button);
		}

		private void Menu_OnEncashmentButtonClick(EncashmentTypeEnum type)
		{
			OnEncashmentButtonClick?.Invoke(type);
		}

		private void Menu_OnPrintEncashmentClick(Encashment encashment)
		{
			OnPrintEncashmentClick?.Invoke(encashment);
		}
	}
}
