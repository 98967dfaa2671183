using System.Linq;
using System.Windows;
using GUIModel.Model;
using ui.Shared.Controls;
using ui.Shared.Helpers;
using ui.Shared.PageInterfaces;

namespace ui.themes.Qiwi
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
			ShowElements(ElementsPanel, element == null ? null : element.Childs, hideDisabled);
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
