namespace GUIModel.Logic.Builder {
	using System.Collections.Generic;

	using GUIModel.Model;
	using GUIModel.Model.ProviderModel;
	using GUIModel.Model.ProviderModel.Fields;
	using GUIModel.Model.ProviderModel.Validation;

	/// <summary>
	/// Группы и провайдеры, которые ищут другие части каталога и интерфейс: Ростелеком, интернет,
	/// онлайн-игры и соцсети, операторы и переводы стран СНГ, каталоги, бюджетные платежи, букмекеры
	/// </summary>
	internal static partial class DefaultGUIModelBuilder {
		private static void BuildProviders2() {
			NewGroup("internet", "rt", "Ростелеком", "rt.png", true);
			NewProvider("internet", "400", "Дом.ru", "domru.png", @"^\d{6,12}$", "Введите номер договора");
			NewProvider("internet", "401", "Билайн Домашний Интернет", "beelinehome.png", @"^\d{10}$", "Введите номер лицевого счета");
			NewProvider("banks", "4425", "Пополнение банковской карты", "bankcard.png", @"^\d{16,19}$", "Введите номер карты");

			NewGroup("root", "onlinegames", "Онлайн-игры и соцсети", "OnlineGames.png", false);
			foreach (var game in new[] {
				new[] { "4321", "World of Tanks", "wot.png" },
				new[] { "420", "Warface", "warface.png" },
				new[] { "4399", "Steam", "steam.png" },
				new[] { "407", "Lineage 2", "lineage2.png" },
				new[] { "4523", "ArcheAge", "archeage.png" },
			}) {
				NewProvider("onlinegames", game[0], game[1], game[2], @"^.{1,32}$", "Введите логин");
			}
			foreach (var network in new[] {
				new[] { "409", "ВКонтакте", "vk.png" },
				new[] { "406", "Одноклассники", "ok.png" },
				new[] { "408", "Мой Мир", "mymir.png" },
				new[] { "439", "Фотострана", "fotostrana.png" },
			}) {
				NewProvider("onlinegames", network[0], network[1], network[2], @"^\d{1,12}$", "Введите ID пользователя");
			}

			// Карты оплаты с фиксированной суммой
			var steam = NewProvider("onlinegames", "4539a", "Карта оплаты Steam 500 руб.", "steam.png", @"^\d{10}$", "Введите номер телефона для SMS с кодом").Provider;
			steam.MinSum = steam.MaxSum = 500;
			var xbox = NewProvider("onlinegames", "4406f", "Карта оплаты Xbox 1000 руб.", "xbox.png", @"^\d{10}$", "Введите номер телефона для SMS с кодом").Provider;
			xbox.MinSum = xbox.MaxSum = 1000;
			steam.Validation = Validation.CreateOnline(false);
			xbox.Validation = Validation.CreateOnline(false);
		}

		private static void BuildProviders4() {
			NewGroup("root", "overseas", "Связь и переводы в СНГ", "Overseas.png", false);

			// Сотовые операторы: номер с кодом страны
			foreach (var cellular in new[] {
				new[] { "4051", "Tcell (Таджикистан)", @"^992\d{9}$" },
				new[] { "4437", "Beeline (Таджикистан)", @"^992\d{9}$" },
				new[] { "4045", "МегаФон (Таджикистан)", @"^992\d{9}$" },
				new[] { "4159", "Babilon-Mobile (Таджикистан)", @"^992\d{9}$" },
				new[] { "4047", "Zet-Mobile (Таджикистан)", @"^992\d{9}$" },
				new[] { "4042", "Beeline (Узбекистан)", @"^998\d{9}$" },
				new[] { "4446", "Ucell (Узбекистан)", @"^998\d{9}$" },
				new[] { "46", "UMS (Узбекистан)", @"^998\d{9}$" },
				new[] { "4465", "Beeline (Казахстан)", @"^77\d{9}$" },
				new[] { "4004", "Kcell (Казахстан)", @"^77\d{9}$" },
				new[] { "48", "Tele2 (Казахстан)", @"^77\d{9}$" },
				new[] { "4049", "МТС (Беларусь)", @"^375\d{9}$" },
				new[] { "4043", "Beeline (Кыргызстан)", @"^996\d{9}$" },
				new[] { "4158", "MegaCom (Кыргызстан)", @"^996\d{9}$" },
				new[] { "4464", "O! (Кыргызстан)", @"^996\d{9}$" },
				new[] { "4044", "Geocell (Грузия)", @"^995\d{9}$" },
				new[] { "43", "Orange (Молдова)", @"^373\d{8}$" },
			}) {
				NewProvider("overseas", cellular[0], cellular[1], "overseas.png", cellular[2], "Введите номер телефона с кодом страны");
			}

			foreach (var transfer in new[] {
				new[] { "6063", "Денежный перевод в Таджикистан", @"^992\d{9}$" },
				new[] { "6076", "Денежный перевод в Узбекистан", @"^998\d{9}$" },
				new[] { "6061", "Денежный перевод в Казахстан", @"^77\d{9}$" },
				new[] { "6058", "Денежный перевод в Беларусь", @"^375\d{9}$" },
				new[] { "6060", "Денежный перевод в Кыргызстан", @"^996\d{9}$" },
				new[] { "6062", "Денежный перевод в Грузию", @"^995\d{9}$" },
				new[] { "6059", "Денежный перевод в Молдову", @"^373\d{8}$" },
			}) {
				NewProvider("overseas", transfer[0], transfer[1], "transfer.png", transfer[2], "Введите номер телефона получателя с кодом страны");
			}
		}

		private static void BuildProviders6() {
			NewGroup("root", "catalogs", "Каталоги", "Catalogs.png", false);
			NewProvider("catalogs", "6097", "Avon", "avon.png", @"^\d{8}$", "Введите номер представителя");

			NewGroup("root", "budget", "Бюджетные платежи", "Budget.png", false);
			NewProvider("budget", "525", "Штрафы ГИБДД", "gibdd.png", @"^\d{20,25}$", "Введите номер постановления (УИН)");
			NewProvider("budget", "525a", "Штрафы ГИБДД по водительскому удостоверению", "gibdd.png", @"^\d{10}$", "Введите номер водительского удостоверения");
			NewProvider("budget", "5025", "Налоги ФНС", "fns.png", @"^\d{20}$", "Введите индекс документа (УИН)");

			NewGroup("root", "bookmaker", "Букмекерские конторы", "Bookmaker.png", false);
			foreach (var bookmaker in new[] {
				new[] { "4601", "Фонбет", "fonbet.png" },
				new[] { "4602", "Лига Ставок", "ligastavok.png" },
				new[] { "4603", "Winline", "winline.png" },
				new[] { "4604", "BetBoom", "betboom.png" },
			}) {
				NewProvider("bookmaker", bookmaker[0], bookmaker[1], bookmaker[2], @"^\d{10}$", "Введите номер телефона, привязанный к счету");
			}
		}

		private static void NewGroup(string parentCode, string groupCode, string label, string image, bool isProviderWrapper) {
			new GroupElement {
				Parent = parentCode == "root" ? Root : GetGroupByCode(parentCode),
				UIElement = new UIElementInfo {
					Label = label,
					Image = image,
				},
				GroupCode = groupCode,
				IsProviderWrapper = isProviderWrapper,
			};
		}

		private static ProviderElement NewProvider(string groupCode, string providerId, string label, string image, string regularExpression, string header) {
			return new ProviderElement {
				Parent = GetGroupByCode(groupCode),
				UIElement = new UIElementInfo {
					Label = label,
					Image = image,
				},
				Provider = new Provider {
					ProviderId = providerId,
					Fields = new List<IField> {
						new TextField {
							FieldType = FieldTypeEnum.Regular,
							RegularExpression = regularExpression,
							Header = header,
						},
					},
				},
			};
		}
	}
}
