/*
 * Builds the "phone" part of the GUI model's provider tree: Rostelecom providers under the "rt"
 * group, several phone and telecom providers, and a "complex" group holding four regional offers.
 * Each entry ties a UI label and image to a Provider record, made of an id, the input fields with
 * their regular expressions, and optional notes and validation. Groups are found by code through
 * GetGroupByCode, so the "phone" and "rt" groups must be resolvable before BuildProviders8 runs,
 * and "complex" must be created before the providers that look it up.
 */
namespace GUIModel.Logic.Builder {
	using System.Collections.Generic;

	using GUIModel.Model;
	using GUIModel.Model.ProviderModel;
	using GUIModel.Model.ProviderModel.Fields;
	using GUIModel.Model.ProviderModel.Validation;

	internal static partial class DefaultGUIModelBuilder {
		private static void BuildProviders8() {
			// The "rt" group is linked under "phone" explicitly through Childs, while the provider
			// elements below only set Parent.
			GetGroupByCode("phone").Childs.Add(GetGroupByCode("rt"));
			// The element is not kept in a variable; the method uses only its construction.
			new ProviderElement {
				Parent = GetGroupByCode("rt"),
				UIElement = new UIElementInfo {
					Label = "Ростелеком - по номеру телефона",
					Image = "rt.png",
				},
				Provider = new Provider {
					ProviderId = "2504",
					Fields = new List<IField> {
						new TextField {
							// The pattern allows exactly ten digits, so "4951234567" passes and
							// "84951234567" (eleven digits, leading 8) fails, as the footer asks.
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{10}$",
							Header = "Введите номер телефона (10 цифр)",
							Footer = "Номер телефона вводится без \"8\""
						},
					},
					Notes = new List<ProviderNote> {
						new ProviderNote {
							// A Warning note repeats the no-"8" rule, while the Regular note
							// carries general service info.
							NoteType = NoteType.Warning,
							NoteText = "Номер телефона вводится с кодом города, но без \"8\""
						},
						new ProviderNote {
							NoteType = NoteType.Regular,
							NoteText = "Доступна оплата услуг интернета, ТВ и фиксированной связи для абонентов всех субъектов РФ"
						},
					},
					Validation = Validation.CreateOnline(false),
				},
			};

			new ProviderElement {
				Parent = GetGroupByCode("rt"),
				UIElement = new UIElementInfo {
					Label = "Ростелеком - по номеру лицевого счета",
					Image = "rt.png",
				},
				Provider = new Provider {
					ProviderId = "2503",
					Fields = new List<IField> {
						new TextField {
							// Account numbers must be exactly twelve digits, so "123456789012"
							// passes and an eleven-digit value fails.
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{12}$",
							Header = "Введите номер лицевого счета (12 цифр)"
						},
					},
					Notes = new List<ProviderNote> {
						new ProviderNote {
							NoteType = NoteType.Regular,
							NoteText = "Доступна оплата услуг интернета, ТВ и фиксированной связи для абонентов всех субъектов РФ"
						},
					},
					Validation = Validation.CreateOnline(false),
				},
			};

			// From here on, providers set no Notes or Validation, so those properties keep
			// whatever defaults Provider gives them.
			new ProviderElement {
				Parent = GetGroupByCode("phone"),
				UIElement = new UIElementInfo {
					Label = "МГТС",
					Image = "mgts.png",
				},
				Provider = new Provider {
					ProviderId = "903",
					Fields = new List<IField> {
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{10}$",
							Header = "Введите номер телефона",
							Footer = "Номер телефона состоит из 10 цифр"
						},
					},
				},
			};

			new ProviderElement {
				Parent = GetGroupByCode("phone"),
				UIElement = new UIElementInfo {
					Label = "Манго Телеком",
					Image = "mangotelecom.png",
				},
				Provider = new Provider {
					ProviderId = "911",
					Fields = new List<IField> {
						new TextField {
							// The pattern takes exactly eight digits, matching the eight-digit
							// account the footer describes.
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{8}$",
							Header = "Введите номер",
							Footer = "Введите 8-значный номер Вашего лицевого счёта, под которым Вы зарегистрированы в системе МАНГО ТЕЛЕКОМ"
						},
					},
				},
			};

			new ProviderElement {
				Parent = GetGroupByCode("phone"),
				UIElement = new UIElementInfo {
					Label = "НПО Прогтех телефон",
					Image = "progtech.png",
				},
				Provider = new Provider {
					ProviderId = "2001c",
					Fields = new List<IField> {
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{10}$",
							Header = "Введите номер телефона"
						},
					},
				},
			};

			// IsProviderWrapper is set and GroupCode is "complex". The local cp is not read again;
			// the four providers below find this group through GetGroupByCode("complex"), so this
			// statement must come before them.
			var cp = new GroupElement {
				Parent = GetGroupByCode("phone"),
				UIElement = new UIElementInfo {
					Label = "Комплексное предложение",
					Image = "complex.png",
				},
				GroupCode = "complex",
				IsProviderWrapper = true,
			};

			// All four regional offers share the same twelve-digit account field and differ only
			// in ProviderId, label and image.
			new ProviderElement {
				Parent = GetGroupByCode("complex"),
				UIElement = new UIElementInfo {
					Label = "Комплексное предложение Оренбург",
					Image = "complexorenburg.png",
				},
				Provider = new Provider {
					ProviderId = "908i",
					Fields = new List<IField> {
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{12}$",
							Header = "Введите номер лицевого счета"
						},
					},
				},
			};

			new ProviderElement {
				Parent = GetGroupByCode("complex"),
				UIElement = new UIElementInfo {
					Label = "Комплексное предложение Санкт-Петербург",
					Image = "complexspb.png",
				},
				Provider = new Provider {
					ProviderId = "908t",
					Fields = new List<IField> {
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{12}$",
							Header = "Введите номер лицевого счета"
						},
					},
				},
			};

			new ProviderElement {
				Parent = GetGroupByCode("complex"),
				UIElement = new UIElementInfo {
					Label = "Комплексное предложение Самара",
					Image = "complexsamara.png",
				},
				Provider = new Provider {
					ProviderId = "908l",
					Fields = new List<IField> {
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{12}$",
							Header = "Введите номер лицевого счета"
						},
					},
				},
			};

			new ProviderElement {
				Parent = GetGroupByCode("complex"),
				UIElement = new UIElementInfo {
					Label = "Комплексное предложение Волгоград",
					Image = "complexvolgograd.png",
				},
				Provider = new Provider {
					ProviderId = "908a",
					Fields = new List<IField> {
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{12}$",
							Header = "Введите номер лицевого счета"
						},
					},
				},
			};

			new ProviderElement {
				Parent = GetGroupByCode("phone"),
				UIElement = new UIElementInfo {
					Label = "Горсеть Тверь",
					Image = "gorset.png",
				},
				Provider = new Provider {
					ProviderId = "929",
					Fields = new List<IField> {
						new TextField {
							// This is the only provider with several fields, so each one has a Key
							// ("number", "surname", "name", "secondname") and a Name. The account
							// accepts one to ten digits: "7" and "1234567890" pass, and an empty
							// value or eleven digits fail.
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{1,10}$",
							Key = "number",
							Header = "Номер счета",
							Name = "Номер счета"
						},
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^.{1,32}$",
							Key = "surname",
							Name = "Фамилия",
							Header = "Фамилия"
						},
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^.{1,32}$",
							Key = "name",
							Name = "Имя",
							Header = "Имя"
						},
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^.{1,32}$",
							Key = "secondname",
							Name = "Отчество",
							Header = "Отчество"
						}
					},
				},
			};

			new ProviderElement {
				Parent = GetGroupByCode("phone"),
				UIElement = new UIElementInfo {
					Label = "МТТ",
					Image = "mtt.png",
				},
				Provider = new Provider {
					ProviderId = "904b",
					Fields = new List<IField> {
						new TextField {
							// Ten digits exactly, with the same rule as the Rostelecom phone field
							// but without a footer or notes.
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = @"^\d{10}$",
							Header = "Введите номер телефона (10 цифр)",
						},
					},
				},
			};

			// The provider with id "addprv" is added to the "phone" group's Childs directly, after
			// all the elements above were built. It must be resolvable by GetProviderById at this
			// point.
			GetGroupByCode("phone").Childs.Add(GetProviderById("addprv"));
		}
	}
}
