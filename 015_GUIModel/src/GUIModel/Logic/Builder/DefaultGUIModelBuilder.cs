/*
 * Assembles a static tree of payment categories and provider entries and hands it out through
 * BuildModel, GetGroups and GetProviders. BuildModel runs its steps in a fixed order. BuildGroups
 * creates nine top-level groups whose Parent is Root, and then the BuildProviders methods run in
 * sequence. BuildProviders3, for example, fills the "tv" group by resolving parents with
 * GetGroupByCode and siblings with GetProviderById. Each provider entry pairs a UIElementInfo
 * (label and image) with a Provider holding an id and its input fields, here single TextFields
 * checked by a regular expression. All state sits in static properties created once by the static
 * constructor, so every call shares the same Root, CurrentGroups and CurrentProviders.
 */
using System.Collections.Generic;
using GUIModel.Model;
using GUIModel.Model.ProviderModel;
using GUIModel.Model.ProviderModel.Fields;

namespace GUIModel.Logic.Builder
{
    internal static partial class DefaultGUIModelBuilder
    {

        /// <summary>
        /// Fills the "tv" category in four ways. It nests the "rt" group, creates three wrapper
        /// groups ("3color", "sofatv", "ufanettv") with their own providers, and adds standalone
        /// providers straight under "tv". Last, it appends the "addprv" provider. Every parent is
        /// resolved by code at the moment each element is created, so BuildGroups must already have
        /// created "tv", and "rt" and "addprv" must be resolvable when this runs.
        /// </summary>
        private static void BuildProviders3()
        {

            // Links "rt" by adding it to the Childs collection of "tv" directly, not by setting
            // Parent as the entries below do. It runs before any TV entry is created.
            GetGroupByCode("tv").Childs.Add(GetGroupByCode("rt"));

            // The element is never stored in a variable; the only link made here is its Parent. It
            // must stay above the four entries that resolve their parent by the code "3color",
            // because those lookups happen as each entry is built.
            new GroupElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Триколор ТВ",
                    Image = "tricolortv.png"
                },
                GroupCode = "3color",
                IsProviderWrapper = true
            };


            new ProviderElement
            {
                // Resolves the wrapper group created just above, so this entry sits one level
                // below "tv" rather than directly under it.
                Parent = GetGroupByCode("3color"),
                UIElement = new UIElementInfo
                {
                    Label = "Триколор ТВ \"Единый\"",
                    Image = "tricolortvsingle.png"
                },
                Provider = new Provider
                {
                    ProviderId = "301a",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Anchored by ^ and $, so the whole input must be 12 to 14 digits:
                            // "123456789012" passes, while an 11-digit value or one with a space
                            // or dash fails. The same pattern, header and footer repeat in all
                            // four entries of this group.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12,14}$",
                            Header = "Введите номер договора",
                            Footer = "Номер состоит из 12 или 14 цифр"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Same layout as the entry above; only label, image and ProviderId differ.
                Parent = GetGroupByCode("3color"),
                UIElement = new UIElementInfo
                {
                    Label = "Триколор ТВ Лицевой Счет",
                    Image = "tricolortvaccount.png"
                },
                Provider = new Provider
                {
                    ProviderId = "301d",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12,14}$",
                            Header = "Введите номер договора",
                            Footer = "Номер состоит из 12 или 14 цифр"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Third of the four entries in the wrapper group, again resolved by "3color".
                Parent = GetGroupByCode("3color"),
                UIElement = new UIElementInfo
                {
                    Label = "Триколор ТВ \"Детский\"",
                    Image = "tricolortvkinder.png"
                },
                Provider = new Provider
                {
                    ProviderId = "301h",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12,14}$",
                            Header = "Введите номер договора",
                            Footer = "Номер состоит из 12 или 14 цифр"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Last entry resolved by "3color"; after this the code returns to placing entries
                // under "tv".
                Parent = GetGroupByCode("3color"),
                UIElement = new UIElementInfo
                {
                    Label = "Триколор ТВ \"Наш Футбол\"",
                    Image = "tricolortvfootball.png"
                },
                Provider = new Provider
                {
                    ProviderId = "301c",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12,14}$",
                            Header = "Введите номер договора",
                            Footer = "Номер состоит из 12 или 14 цифр"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Standalone provider placed directly under "tv" with no wrapper group.
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "НТВ+",
                    Image = "ntvplus.png"
                },
                Provider = new Provider
                {
                    ProviderId = "300",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Exactly ten digits: "0123456789" passes, nine or eleven digits fail.
                            // No Footer is set here, unlike the entries in the "3color" group.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{10}$",
                            Header = "Введите номер договора"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Another standalone entry under "tv"; its header asks for a card number instead
                // of a contract number.
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Телекарта",
                    Image = "telecard.png"
                },
                Provider = new Provider
                {
                    ProviderId = "327",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Card number of 11 or 12 digits: "12345678901" passes, "1234567890"
                            // (10 digits) fails.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{11,12}$",
                            Header = "Введите номер карты"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Орион экспресс",
                    Image = "orionexpress.png"
                },
                Provider = new Provider
                {
                    ProviderId = "308",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Same 11 to 12 digit rule as the entry above.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{11,12}$",
                            Header = "Введите номер карты"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Билайн ТВ",
                    Image = "beelinetv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "304",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Exactly ten digits, as in the entry with ProviderId "300".
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{10}$",
                            Header = "Введите номер договора"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Континент ТВ",
                    Image = "continenttv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "352",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // 11 or 12 digits, matching the other card-number entries.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{11,12}$",
                            Header = "Введите номер карты"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "МТС ТВ",
                    Image = "sputnikmtstv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "356",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Exactly 11 digits; the header asks for an account number.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{11}$",
                            Header = "Введите лицевой счет"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Акадо ТВ",
                    Image = "akado.png"
                },
                Provider = new Provider
                {
                    ProviderId = "303",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Exactly 8 digits: "12345678" passes, "1234567" fails.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{8}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            // Second wrapper group, code "sofatv". Like "3color", it has to be created before the
            // seven entries below that resolve their parent by this code.
            new GroupElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Диван ТВ",
                    Image = "divantv.png"
                },
                GroupCode = "sofatv",
                IsProviderWrapper = true
            };


            new ProviderElement
            {
                // The seven "sofatv" entries share one image file and a 12-digit rule; they differ
                // only in label and ProviderId.
                Parent = GetGroupByCode("sofatv"),
                UIElement = new UIElementInfo
                {
                    Label = "Диван ТВ Волгоград",
                    Image = "divantv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "302a",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Exactly 12 digits, e.g. "123456789012"; 11 or 13 digits fail.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Resolved by "sofatv" like the other regional entries of this group.
                Parent = GetGroupByCode("sofatv"),
                UIElement = new UIElementInfo
                {
                    Label = "Диван ТВ Оренбург",
                    Image = "divantv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "302q",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Same 12-digit rule as every "sofatv" entry.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("sofatv"),
                UIElement = new UIElementInfo
                {
                    Label = "Диван ТВ Волжский",
                    Image = "divantv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "302c",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("sofatv"),
                UIElement = new UIElementInfo
                {
                    Label = "Диван ТВ Самара",
                    Image = "divantv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "302t",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("sofatv"),
                UIElement = new UIElementInfo
                {
                    Label = "Диван ТВ Набережные Челны",
                    Image = "divantv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "302m",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Resolved by "sofatv"; the same field definition follows.
                Parent = GetGroupByCode("sofatv"),
                UIElement = new UIElementInfo
                {
                    Label = "Диван ТВ Йошкар-Ола",
                    Image = "divantv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "302d",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Seventh and last entry of the "sofatv" group.
                Parent = GetGroupByCode("sofatv"),
                UIElement = new UIElementInfo
                {
                    Label = "Диван ТВ Саратов",
                    Image = "divantv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "302b",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };



            new GroupElement
            {
                // Third wrapper group, code "ufanettv", also created before the two entries that
                // resolve it.
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Ufanet ТВ",
                    Image = "ufanet.png"
                },
                GroupCode = "ufanettv",
                IsProviderWrapper = true
            };


            new ProviderElement
            {
                // Unlike the "sofatv" entries, each child here has its own image file.
                Parent = GetGroupByCode("ufanettv"),
                UIElement = new UIElementInfo
                {
                    Label = "Ufanet TV Орск",
                    Image = "ufanettvorsk.png"
                },
                Provider = new Provider
                {
                    ProviderId = "330",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // "." matches any character except a newline, so letters and symbols
                            // are allowed as well as digits. "AB-12345" (8 characters) passes;
                            // "ABC1234" (7) and any 13-character value fail.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^.{8,12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // Second "ufanettv" entry, with the same free-form 8 to 12 character rule.
                Parent = GetGroupByCode("ufanettv"),
                UIElement = new UIElementInfo
                {
                    Label = "Ufanet TV Оренбург",
                    Image = "ufanettvorenburg.png"
                },
                Provider = new Provider
                {
                    ProviderId = "353",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^.{8,12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                // From here on the entries go back to sitting directly under "tv".
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Домолинк ТВ",
                    Image = "domolinktv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "312",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{12}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "СКТС ТВ",
                    Image = "skts.png"
                },
                Provider = new Provider
                {
                    ProviderId = "328",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Exactly 6 digits: "123456" passes.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{6}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "QWERTY.TV",
                    Image = "qwerty.png"
                },
                Provider = new Provider
                {
                    ProviderId = "306",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Exactly ten digits.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{10}$",
                            Header = "Введите номер счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Твое TV",
                    Image = "tvoetv.png"
                },
                Provider = new Provider
                {
                    ProviderId = "311",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // 5 to 10 digits: "12345" passes, "1234" fails, and so does an
                            // 11-digit value.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{5,10}$",
                            Header = "Введите номер лицевого счета"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "TELENET",
                    Image = "telenet.png"
                },
                Provider = new Provider
                {
                    ProviderId = "339",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // Exactly 7 digits.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{7}$",
                            Header = "Введите номер договора"
                        }
                    }
                }
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("tv"),
                UIElement = new UIElementInfo
                {
                    Label = "Твинтел ТВ",
                    Image = "tvintel.png"
                },
                Provider = new Provider
                {
                    ProviderId = "342",
                    Fields = new List<IField>
                    {
                        new TextField
                        {
                            // 2 to 6 digits: "42" passes; a single digit or seven digits fail.
                            FieldType = FieldTypeEnum.Regular,
                            RegularExpression = @"^\d{2,6}$",
                            Header = "Введите номер договора"
                        }
                    }
                }
            };

            // Runs last in this method, after every TV entry above exists. It attaches the
            // provider with id "addprv" through the Childs collection of "tv", not through Parent,
            // and GetProviderById must be able to resolve that id by this point.
            GetGroupByCode("tv").Childs.Add(GetProviderById("addprv"));

        }
        #region Fields

        /// <summary>
        /// Typed GUIElement but created as a GroupElement with code "root". Every top-level group
        /// in BuildGroups names it as Parent.
        /// </summary>
        private static GUIElement Root { get; set; }

        /// <summary>
        /// Filled by FormStructs; GetGroups returns this same list instance.
        /// </summary>
        private static List<GroupElement> CurrentGroups { get; set; }

        /// <summary>
        /// Providers counterpart of CurrentGroups, returned by GetProviders.
        /// </summary>
        private static List<ProviderElement> CurrentProviders { get; set; }
        #endregion

        /// <summary>
        /// A static constructor runs once, before the class is first used. Root and both lists
        /// therefore exist before BuildModel or either getter touches them.
        /// </summary>
        static DefaultGUIModelBuilder()
        {
            // Only a GroupCode is given; Root gets no UIElement and no Parent.
            Root = new GroupElement { GroupCode = "root" };
            CurrentGroups = new List<GroupElement>();
            CurrentProviders = new List<ProviderElement>();
        }

        /// <summary>
        /// Building model
        /// </summary>
        public static GUIElement BuildModel()
        {
            // BuildGroups must come first, because later steps resolve parents such as "tv" by
            // code, and BuildGroups is what creates those top-level groups.
            BuildGroups();
            BuildProviders();
            BuildProviders1();
            BuildProviders2();
            // Besides "tv", BuildProviders3 also looks up "rt" and "addprv". Moving it earlier or
            // later in this sequence changes what those lookups can find.
            BuildProviders3();
            BuildProviders4();
            BuildProviders5();
            BuildProviders6();
            BuildProviders7();
            BuildProviders8();
            // Returns the static Root, so every call gives back the same instance. A repeated call
            // runs all the steps again on that same tree instead of a fresh one.
            return Root;
        }

        /// <summary>
        /// Returns groups from model, collected recursively
        /// </summary>
        public static List<GroupElement> GetGroups()
        {
            // Walks the tree from Root to fill the shared lists. Call it after BuildModel; before
            // that, no element has been created with a Parent pointing at Root.
            FormStructs(Root);

            // Returns the stored list itself, not a copy, so changes a caller makes to it are
            // visible to later callers.
            return CurrentGroups;
        }

        /// <summary>
        /// Same sequence as GetGroups, but hands back the provider list.
        /// </summary>
        public static List<ProviderElement> GetProviders()
        {
            // Walks the same tree as GetGroups, so calling both repeats the traversal from Root.
            FormStructs(Root);

            // Also the shared list instance, not a copy.
            return CurrentProviders;
        }

        /// <summary>
        /// Builds groups
        /// </summary>
        private static void BuildGroups()
        {
            // Each top-level group names Root as its Parent and gets the GroupCode that later
            // steps pass to GetGroupByCode. A code changed here must be changed wherever it is
            // looked up, such as "tv" in BuildProviders3.
            new GroupElement
                                {
                                    // Root must already exist here, which the static constructor
                                    // guarantees.
                                    Parent = Root,
                                    UIElement =
                                        new UIElementInfo
                                            {
                                                Label = "Сотовая связь",
                                                Image = "Mobile.png"
                                            },
                                    GroupCode = "mobile"
                                };


            new GroupElement
                                {
                                    Parent = Root,
                                    UIElement =
                                        new UIElementInfo
                                            {
                                                Label = "Интернет",
                                                Image = "Internet.png"
                                            },
                                    GroupCode = "internet"
                                };

            // Code "tv" is the parent BuildProviders3 resolves for its standalone entries and all
            // three of its wrapper groups.
            new GroupElement
            {
                Parent = Root,
                UIElement =
                    new UIElementInfo
                    {
                        Label = "Платное ТВ",
                        Image = "TV.png"
                    },
                GroupCode = "tv"
            };

            // Code "other" follows the same pattern: Parent is Root, and the code is used for
            // lookups.
            new GroupElement
            {
                Parent = Root,
                UIElement =
                    new UIElementInfo
                    {
                        Label = "Другие услуги",
                        Image = "Other.png"
                    },
                GroupCode = "other"
            };

            new GroupElement
            {
                Parent = Root,
                UIElement =
                    new UIElementInfo
                    {
                        Label = "Электронная коммерция",
                        Image = "Ecommerce.png"
                    },
                GroupCode = "ecommerce"
            };

            // Code "banks", another top-level group under Root.
            new GroupElement
            {
                Parent = Root,
                UIElement =
                    new UIElementInfo
                    {
                        Label = "Услуги банков",
                        Image = "Banks.png"
                    },
                GroupCode = "banks"
            };

            new GroupElement
            {
                Parent = Root,
                UIElement =
                    new UIElementInfo
                    {
                        Label = "Услуги ЖКХ",
                        Image = "Utilities.png"
                    },
                GroupCode = "utilities"
            };

            // Code "phone", eighth of the nine groups created here.
            new GroupElement
            {
                Parent = Root,
                UIElement =
                    new UIElementInfo
                    {
                        Label = "Телефон",
                        Image = "Phone.png"
                    },
                GroupCode = "phone"
            };

            // Ninth and last top-level group, code "hidden". Unlike the others, it is given no
            // image file name.
            new GroupElement
                                {
                                    Parent = Root,
                                    UIElement =
                                        new UIElementInfo
                                            {
                                                Label = "Hidden Group",
                                                Image = string.Empty
                                            },
                                    GroupCode = "hidden"
                                };



        }
    }
}
