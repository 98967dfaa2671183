using System.Windows;
using System.Windows.Controls;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
{
	/// <summary>
	/// Внесение денег: с примечаниями провайдера и инструкцией по оплате
	/// </summary>
	public class EnterMoney : PaymentPage, IEnterMoneyPage
	{
		private readonly Grid notesGrid = new Grid();
		private readonly Grid instructionGrid = new Grid();

		public EnterMoney()
			: base("Внесите деньги", "Отмена", NavigationBarButton.Back, "Оплатить", NavigationBarButton.Menu)
		{
			notesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			notesGrid.ColumnDefinitions.Add(new ColumnDefinition());
			Body.Children.Insert(Body.Children.Count - 1, notesGrid);
			Body.Children.Insert(Body.Children.Count - 1, instructionGrid);
		}

		public override void SetProvider(ProviderElement provider)
		{
			base.SetProvider(provider);
			if (provider.Provider.Notes != null)
			{
				UIElementHelper.SetNotes(provider.Provider.Notes, notesGrid);
			}
			if (!string.IsNullOrEmpty(provider.Provider.InstructionImage))
			{
				UIElementHelper.SetInstruction(provider.Provider.InstructionImage, instructionGrid);
			}
		}
	}
}
