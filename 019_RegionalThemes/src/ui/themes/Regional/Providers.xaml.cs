using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.Helpers;
using ui.Shared.PageInterfaces;
using ui.themes.Regional.Helpers;

namespace ui.themes.Regional
{
	/// <summary>
	/// Содержимое группы каталога
	/// </summary>
	public partial class Providers : KioskPage, IProvidersPage
	{
		public Providers()
		{
			InitializeComponent();
		}

		public void SetElement(GUIElement element, bool hideDisabled)
		{
			CatalogGrid.Draw(ElementsGrid, element == null ? null : element.Childs
				.Where(child => !hideDisabled || !(child is ProviderElement) || ((ProviderElement)child).Provider.IsEnabled).ToList(), Element_MouseDown);
		}

		protected override void Raise(object tag)
		{
			base.Raise(CatalogButton(tag));
		}

		public void SetSubject(string name, string image)
		{
			SubjectText.Text = name;
			SubjectImage.Source = BitmapLoader.GetProviderImage(image);
			SubjectPanel.Visibility = Visibility.Visible;
		}

		public void ClearSubject()
		{
			SubjectPanel.Visibility = Visibility.Collapsed;
		}

		public void SetBackButton()
		{
			BackButton.Visibility = Visibility.Visible;
		}

		public void Warning(string message)
		{
			WarningText.Text = message;
		}
	}
}
