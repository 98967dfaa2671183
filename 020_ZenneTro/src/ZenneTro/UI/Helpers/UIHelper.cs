using System.Net.Mail;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Core.Helper;
using GUIModel.Helpers;
using Helpers;
using Helpers.Text;
using Network;
using ui.Shared;
using ui.Shared.PageInterfaces;

namespace ZenneTro.UI.Helpers
{
	public static class UIHelper
	{
		public static void DrawRequisites(GUIModel.Model.ProviderModel.Provider provider, IConfirmationPage page, string requisites)
		{
			if (GUIModel.Helpers.ProviderHelper.IsSimpleNumber(provider))
			{
				page.SetFormattedNumber(provider.Fields[0].FieldType == GUIModel.Model.ProviderModel.Fields.FieldTypeEnum.MobilePhone
					? CellularMaskFormatter.FormatPhone(requisites)
					: (provider.Fields[0] as GUIModel.Model.ProviderModel.Fields.TextField).Prefix + requisites);
			}
			else
			{
				CompositeNumber compositeNumber = new CompositeNumber(requisites, provider);
				page.SetFields(compositeNumber.Fields);
			}
		}
	}
}
