using System.Collections.Generic;
using System.Linq;
using GUIModel.FieldValidators;
using GUIModel.Logic;
using GUIModel.Model;
using GUIModel.Model.ProviderModel;
using GUIModel.Model.ProviderModel.Fields;
using GUIModel.Model.ProviderModel.Validation;
using Xunit;

namespace Tests.GUIModel
{
	public class GUIModelTests
	{
		/// <summary>
		/// Каталог строится один раз на процесс, как в программе
		/// </summary>
		internal static void EnsureCatalogue()
		{
			if (GUIModelWrapper.Root == null)
				GUIModelWrapper.Initialize(new Dictionary<string, int> { { "2504", 10 } }, new Dictionary<string, System.Func<string, FuncResult>>());
		}

		[Fact]
		public void CatalogueHoldsEveryCodeTheProgramLooksUp()
		{
			EnsureCatalogue();

			// Группы и провайдеры, которые интерфейс, ядро и CategoryWrapper ищут по литералу
			foreach (var group in new[] { "mobile", "internet", "tv", "other", "ecommerce", "banks", "utilities", "phone", "hidden", "rt",
				"overseas", "onlinegames", "catalogs", "budget", "bookmaker", "subject77" })
				Assert.True(GUIModelWrapper.GetGroupByCode(group) != null, group);
			foreach (var provider in new[] { "mbl", "unknown", "addprv", "alreadypay", "1", "2", "3", "4", "525", "5025", "4539a", "4406f",
				"6097", "525a", "5000", "400", "401", "4321", "502", "420", "4050d", "4425", "4399", "407", "4523", "409", "406", "408", "439",
				"4051", "4437", "4045", "4159", "4047", "4042", "4446", "46", "4465", "4004", "48", "4049", "4043", "4158", "4464", "4044", "43",
				"6063", "6076", "6061", "6058", "6060", "6062", "6059" })
				Assert.True(GUIModelWrapper.GetProviderById(provider) != null, provider);

			// Ростелеком - в интернете, ТВ и телефоне; приоритет группы - сумма приоритетов ее провайдеров
			var rt = GUIModelWrapper.GetGroupByCode("rt");
			Assert.Contains(rt, GUIModelWrapper.GetGroupByCode("tv").Childs);
			Assert.Contains(rt, GUIModelWrapper.GetGroupByCode("phone").Childs);
			Assert.Equal(10, rt.UIElement.Prority);
			Assert.Contains(GUIModelWrapper.GetProviderById("4425"), GUIModelWrapper.GetGroupByCode("ecommerce").Childs);

			// Фамилия и отчество плательщика уходят под своими ключами
			var payer = GUIModelWrapper.GetProviderById("5000f").Provider.Fields;
			Assert.Equal("Фамилия", payer.First(x => x.Key == "lastName").Header);
			Assert.Equal("Отчество", payer.First(x => x.Key == "middleName").Header);
		}

		[Fact]
		public void NoElementIsListedTwiceUnderItsParent()
		{
			EnsureCatalogue();

			foreach (GUIElement parent in GUIModelWrapper.Groups.Concat(new[] { GUIModelWrapper.Root }))
				Assert.True(parent.Childs.Distinct().Count() == parent.Childs.Count, parent.GetId());
		}

		[Fact]
		public void ProvidersAreFoundByNameTransliterationAndTypo()
		{
			EnsureCatalogue();
			var finder = new FindProviderWrapper(GUIModelWrapper.Providers);

			foreach (var filter in new[] { "Ростелеком", "rostelekom", "ростилеком" })
				Assert.Contains(GUIModelWrapper.GetProviderById("2504"), finder.Find(filter));
			// Скрытые провайдеры в поиск не попадают
			Assert.DoesNotContain(GUIModelWrapper.GetProviderById("mbl"), finder.Find("Мобильный телефон"));
		}

		[Fact]
		public void FieldValidators()
		{
			Assert.True(new BICValidator().Validate("044525225"));
			Assert.False(new BICValidator().Validate("044525"));
			Assert.True(new ITNValidator().Validate("7707083893"));
			Assert.False(new ITNValidator().Validate("7707083894"));
			Assert.True(new CheckingAccountValidator().Validate("40702810400000000001"));
			Assert.False(new CheckingAccountValidator().Validate("407028104"));
			Assert.True(new CheckingAccountFreeValidator().Validate("40702810400000000001"));
			Assert.False(new CheckingAccountFreeValidator().Validate("40817810099910004312"));
			Assert.True(new StartWithValidator("9").Validate("9161234567"));
			Assert.False(new StartWithValidator("9").Validate("8161234567"));
			Assert.True(new DiapasonValidator(1, 12).Validate("12"));
			Assert.False(new DiapasonValidator(1, 12).Validate("13"));
			// Год текущего периода в поле каталога (2 цифры)
			EnsureCatalogue();
			var year = (TextField)GUIModelWrapper.GetProviderById("774").Provider.Fields.First(x => x.Key == "year");
			Assert.True(year.Validator.Validate(System.DateTime.Today.ToString("yy")));
			Assert.True(new DateFormatValidator("mmyy").Validate("0227"));
			var date = new DateFormatValidator("ddmmyy");
			Assert.False(date.Validate("310227"));
			Assert.Equal("Значение не является правильной датой", date.ErrorText);
		}

		[Fact]
		public void UnavailableAndServerProviders()
		{
			EnsureCatalogue();
			try
			{
				GUIModelWrapper.MarkNotAvailableProviders(new List<string> { "903" });
				Assert.False(GUIModelWrapper.GetProviderById("903").Provider.IsEnabled);
				Assert.True(GUIModelWrapper.GetProviderById("911").Provider.IsEnabled);

				var custom = new ProviderElement
				{
					UIElement = new UIElementInfo { Label = "Интернет Плюс", Image = "Интернет Плюс.png" },
					Provider = new Provider { ProviderId = "777001", Fields = new List<IField>() }
				};
				var replaced = new ProviderElement
				{
					UIElement = new UIElementInfo { Label = "МГТС (новый)", Image = "mgts.png" },
					Provider = new Provider { ProviderId = "903", Fields = new List<IField>() }
				};
				GUIModelWrapper.AddProviders(new Dictionary<ProviderElement, string> { { custom, "internet" }, { replaced, "phone" } });

				Assert.Same(custom, GUIModelWrapper.GetProviderById("777001"));
				Assert.Contains(custom, GUIModelWrapper.GetGroupByCode("internet").Childs);
				// Провайдер, что уже есть, переписывается на месте и остается выключенным
				Assert.Equal("МГТС (новый)", GUIModelWrapper.GetProviderById("903").UIElement.Label);
				Assert.False(GUIModelWrapper.GetProviderById("903").Provider.IsEnabled);
			}
			finally
			{
				GUIModelWrapper.MarkNotAvailableProviders(null);
			}
		}
	}
}
