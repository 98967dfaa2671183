/*
 * Adds payment entries under the group with code "ecommerce" to the GUI model, mostly one after
 * another. Each entry is built in two steps. First a ProviderElement is created with its Parent
 * looked up by group code and a UIElementInfo holding the label and image. Then a Provider is
 * attached with its id, the input fields, optional notes and optional sum bounds. A WebMoney
 * GroupElement is created as an extra level, and its two providers find it again by its code. The
 * method ends by adding two providers that already exist, fetched by id, to the ecommerce group's
 * Childs.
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
        /// Needs the "ecommerce" group, and providers with ids "4425" and "addprv", to be reachable
        /// through GetGroupByCode and GetProviderById before it runs. Nothing in this method checks
        /// what those lookups return before using it. The local variables are never read again
        /// after their Provider is set, so the only link this method makes from each new element is
        /// its Parent reference.
        /// </summary>
        private static void BuildProviders5()
        {
            // The element is created with its display data first; its Provider is assigned in the
            // next statement rather than inside this initializer.
            var qiwi = new ProviderElement
                       {
                           Parent = GetGroupByCode("ecommerce"),
                           UIElement = new UIElementInfo()
                                       {
                                           Label = "Qiwi кошелек",
                                           Image = "qiwivisawallet.png",
                                       },
                       };
            // Provider id "5000" is a string, so it is distinct from "5000f" and "5000o" below
            // even though they share the leading digits. The record has one unkeyed field, a note
            // and a lower sum bound of 30.
            qiwi.Provider = new Provider()
                            {
                                ProviderId = "5000",
                                Fields = new List<IField>()
                                         {
                                             new TextField()
                                             {
                                                 // The expression demands exactly ten digits, so
                                                 // "9123456789" passes and an eleven-digit
                                                 // "89123456789" fails. The Prefix "8" is not part of
                                                 // what the expression accepts. The footer tells the
                                                 // user that this number is their mobile phone
                                                 // number.
                                                 FieldType = FieldTypeEnum.Regular,
                                                 RegularExpression = @"^\d{10}$",
                                                 Prefix = "8",
                                                 Header = "Введите номер в системе Visa QIWI Wallet",
                                                 Footer =
                                                     "Внимание! Номер в системе Visa QIWI Wallet совпадает с номером Вашего мобильного телефона"
                                             },
                                         },
                                Notes = new List<ProviderNote>()
                                        {
                                            new ProviderNote()
                                            {
                                                // The note text says the payment is credited online.
                                                // It is attached to the provider as display text and
                                                // sets no behaviour of its own here.
                                                NoteType = NoteType.Regular,
                                                NoteText = "Платеж будет зачислен в режиме онлайн."
                                            },
                                        },
                                MinSum = 30,
                            };

            // Reuses the ecommerce parent but shows a different image from the qiwi entry. Its
            // provider collects cardholder and document data instead of a single number.
            var qiwiCard = new ProviderElement
                           {
                               Parent = GetGroupByCode("ecommerce"),
                               UIElement = new UIElementInfo()
                                           {
                                               Label = "Qiwi кошелек по карте",
                                               Image = "qiwioncard.png",
                                           },
                           };

            // Unlike the single-field providers, every field here has a Key, such as "account" or
            // "docSerial", and a Name. That lets the values be told apart by key, and SumField at
            // the end adds the amount input. InstructionImage names an extra picture, and the
            // minimum sum is 30, the same as the qiwi entry.
            qiwiCard.Provider = new Provider()
                                {
                                    ProviderId = "5000f",
                                    Fields = new List<IField>()
                                             {
                                                 new TextField()
                                                 {
                                                     // The phone field uses the MobilePhone field type
                                                     // and sets no RegularExpression, so its format rule
                                                     // is whatever that type imposes. The card field
                                                     // needs exactly 16 digits. Its Mask has 16 X
                                                     // positions split by three dashes, but the
                                                     // expression itself admits no dashes. The three name
                                                     // fields each take 1 to 32 characters of any kind,
                                                     // so an empty value fails and a 33-character surname
                                                     // fails. Passport series is exactly 4 digits and
                                                     // passport number exactly 6, and each mask has the
                                                     // same number of X positions. The EnumField maps the
                                                     // stored keys "inn" and "snils" to their labels; a
                                                     // repeated key in that dictionary initializer would
                                                     // throw ArgumentException when this runs. The second
                                                     // document number accepts 1 to 40 digits whichever
                                                     // type was chosen, so "0" passes.
                                                     FieldType = FieldTypeEnum.MobilePhone,
                                                     Key = "phonenumber",
                                                     Header = "Номер телефона",
                                                     Name = "Номер телефона"
                                                 },
                                                 new TextField()
                                                 {
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^\d{16}$",
                                                     Key = "account",
                                                     Header = "Номер карты",
                                                     Name = "Номер карты",
                                                     Mask = "XXXX-XXXX-XXXX-XXXX"
                                                 },
                                                 new TextField()
                                                 {
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^.{1,32}$",
                                                     Key = "lastName",
                                                     Name = "Фамилия",
                                                     Header = "Фамилия"
                                                 },
                                                 new TextField()
                                                 {
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^.{1,32}$",
                                                     Key = "firstName",
                                                     Name = "Имя",
                                                     Header = "Имя"
                                                 },
                                                 new TextField()
                                                 {
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^.{1,32}$",
                                                     Key = "middleName",
                                                     Name = "Отчество",
                                                     Header = "Отчество"
                                                 },
                                                 new TextField()
                                                 {
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^\d{4}$",
                                                     Key = "docSerial",
                                                     Name = "Серия паспорта",
                                                     Header = "Серия паспорта",
                                                     Mask = "XXXX"
                                                 },
                                                 new TextField()
                                                 {
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^\d{6}$",
                                                     Key = "docNumber",
                                                     Name = "Номер паспорта",
                                                     Header = "Номер паспорта",
                                                     Mask = "XXXXXX"
                                                 },
                                                 new EnumField()
                                                 {
                                                     Values = new Dictionary<string, string>()
                                                              {
                                                                  {"inn", "ИНН"},
                                                                  {"snils", "СНИЛС"},
                                                              },
                                                     Key = "secondDocType",
                                                     Name = "Второй документ",
                                                     Header = "Второй документ"
                                                 },
                                                 new TextField()
                                                 {
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^\d{1,40}$",
                                                     Key = "secondDocNumber",
                                                     Name = "Номер второго документа",
                                                     Header = "Номер второго документа"
                                                 },
                                                 new SumField()
                                             },
                                    InstructionImage = "InstructionQiwiCard.png",
                                    MinSum = 30,
                                };

            // Another single-field entry under ecommerce, with no notes and no sum bounds set.
            var yandex = new ProviderElement
                         {
                             Parent = GetGroupByCode("ecommerce"),
                             UIElement = new UIElementInfo()
                                         {
                                             Label = "Яндекс.Деньги",
                                             Image = "yandex.png",
                                         },
                         };
            // Provider "502" holds one unkeyed account field. No MinSum or MaxSum is assigned, so
            // those properties keep whatever defaults Provider gives them.
            yandex.Provider = new Provider()
                              {
                                  ProviderId = "502",
                                  Fields = new List<IField>()
                                           {
                                               new TextField()
                                               {
                                                   // Accepts from 10 to 17 digits. "1234567890" (10)
                                                   // and "12345678901234567" (17) pass, while a 9-digit
                                                   // or 18-digit number fails.
                                                   FieldType = FieldTypeEnum.Regular,
                                                   RegularExpression = @"^\d{10,17}$",
                                                   Header = "Введите номер счета"
                                               },
                                           },
                              };

            // Entry with the "payeer" label, placed under ecommerce like the ones before it.
            var payeer = new ProviderElement
                         {
                             Parent = GetGroupByCode("ecommerce"),
                             UIElement = new UIElementInfo()
                                         {
                                             Label = "Payeer",
                                             Image = "payeer.png",
                                         },
                         };
            // Provider "539" has one field that, per its header, takes an e-mail address or an
            // account name, so its expression is not limited to digits.
            payeer.Provider = new Provider()
                              {
                                  ProviderId = "539",
                                  Fields = new List<IField>()
                                           {
                                               new TextField()
                                               {
                                                   FieldType = FieldTypeEnum.Regular,
                                                   RegularExpression = @"^.{1,40}$",
                                                   Header = "Введите E-mail или аккаунт"
                                               },
                                           },
                              };

            // Unlike the other entries, this is a GroupElement with its own GroupCode "webmoney"
            // and IsProviderWrapper set. It is created before the two providers below, which use
            // its code as their parent lookup key.
            var webmoneyGroup = new GroupElement()
                                {
                                    Parent = GetGroupByCode("ecommerce"),
                                    UIElement = new UIElementInfo()
                                                {
                                                    Label = "WebMoney",
                                                    Image = "webmoney.png",
                                                },
                                    GroupCode = "webmoney",
                                    IsProviderWrapper = true
                                };

            // The parent is fetched through GetGroupByCode(webmoneyGroup.GroupCode), that is
            // GetGroupByCode("webmoney"), rather than by using webmoneyGroup itself. So the
            // element gets whatever group that lookup returns for the code.
            var wmr = new ProviderElement
                      {
                          Parent = GetGroupByCode(webmoneyGroup.GroupCode),
                          UIElement = new UIElementInfo()
                                      {
                                          Label = "WebMoney R-кошелек",
                                          Image = "webmoneyr.png",
                                      },
                      };
            // Provider "501a" is the first of two WebMoney records that differ only in id, purse
            // prefix, label, image and MinSum. Each has a keyed purse field and a keyed phone
            // field, and both are capped by a MaxSum of 10000.
            wmr.Provider = new Provider()
                           {
                               ProviderId = "501a",
                               Fields = new List<IField>()
                                        {
                                            new TextField()
                                            {
                                                // The purse expression needs exactly 12 digits, as
                                                // the header says. So "123456789012" passes, but
                                                // "R123456789012" fails because the expression does
                                                // not include the Prefix "R". The phone field has
                                                // the MobilePhone type and no expression, and its
                                                // header asks for 10 digits.
                                                FieldType = FieldTypeEnum.Regular,
                                                RegularExpression = @"^\d{12}$",
                                                Header = "Номер кошелька  (12 знаков)",
                                                Prefix = "R",
                                                Key = "purse",
                                                Name = "Номер кошелька",
                                            },
                                            new TextField()
                                            {
                                                FieldType = FieldTypeEnum.MobilePhone,
                                                Header = "Номер телефона (10 цифр)",
                                                Name = "Телефон",
                                                Key = "phonenumber"
                                            },
                                        },
                               Notes = new List<ProviderNote>()
                                       {
                                           new ProviderNote()
                                           {
                                               // The note warns that the system's operator may
                                               // charge a fee. The same text is repeated on the
                                               // Z-purse provider.
                                               NoteType = NoteType.Regular,
                                               NoteText = @"При оплате может взиматься комиссия организатором системы"
                                           },
                                       },
                               MinSum = 50,
                               MaxSum = 10000,
                           };

            // Parent is looked up by the same "webmoney" code as wmr, so both providers sit under
            // the same group key.
            var wmz = new ProviderElement
                      {
                          Parent = GetGroupByCode(webmoneyGroup.GroupCode),
                          UIElement = new UIElementInfo()
                                      {
                                          Label = "WebMoney Z-кошелек",
                                          Image = "webmoneyz.png",
                                      },
                      };
            // Provider "501b" repeats the 501a layout with Prefix "Z". Its MinSum is 100 rather
            // than 50, and its MaxSum is 10000.
            wmz.Provider = new Provider()
                           {
                               ProviderId = "501b",
                               Fields = new List<IField>()
                                        {
                                            new TextField()
                                            {
                                                // The same 12-digit purse rule as the R purse:
                                                // "000000000001" passes and a 13-digit value fails.
                                                // The Key "purse" is shared with the R provider, so
                                                // keys are unique only within one provider's field
                                                // list.
                                                FieldType = FieldTypeEnum.Regular,
                                                RegularExpression = @"^\d{12}$",
                                                Header = "Номер кошелька  (12 знаков)",
                                                Prefix = "Z",
                                                Key = "purse",
                                                Name = "Номер кошелька"
                                            },
                                            new TextField()
                                            {
                                                FieldType = FieldTypeEnum.MobilePhone,
                                                Header = "Номер телефона (10 цифр)",
                                                Name = "Телефон",
                                                Key = "phonenumber"
                                            },
                                        },
                               Notes = new List<ProviderNote>()
                                       {
                                           new ProviderNote()
                                           {
                                               // Same fee warning text as on the R-purse provider.
                                               NoteType = NoteType.Regular,
                                               NoteText = @"При оплате может взиматься комиссия организатором системы"
                                           },
                                       },
                               MinSum = 100,
                               MaxSum = 10000
                           };

            // Single-field entry under ecommerce for a wallet number, with no notes or sum bounds.
            var walletOne = new ProviderElement
                            {
                                Parent = GetGroupByCode("ecommerce"),
                                UIElement = new UIElementInfo()
                                            {
                                                Label = "Единый кошелёк",
                                                Image = "walletone.png",
                                            },
                            };
            // Provider "505" keeps its one field unkeyed, like the other single-field providers in
            // this method.
            walletOne.Provider = new Provider()
                                 {
                                     ProviderId = "505",
                                     Fields = new List<IField>()
                                              {
                                                  new TextField()
                                                  {
                                                      // Accepts 10, 11 or 12 digits. "1234567890" and
                                                      // "123456789012" pass, while "123456789" and
                                                      // "1234567890123" fail.
                                                      FieldType = FieldTypeEnum.Regular,
                                                      RegularExpression = @"^\d{10,12}$",
                                                      Header = "Введите номер кошелька"
                                                  },
                                              },
                                 };

            // Single-field entry under ecommerce for an account number.
            var monetaru = new ProviderElement
                           {
                               Parent = GetGroupByCode("ecommerce"),
                               UIElement = new UIElementInfo()
                                           {
                                               Label = "Монета.Ру",
                                               Image = "monetaru.png",
                                           },
                           };
            // Provider "512" restates its length rule in a footer shown to the user as well as in
            // the expression.
            monetaru.Provider = new Provider()
                                {
                                    ProviderId = "512",
                                    Fields = new List<IField>()
                                             {
                                                 new TextField()
                                                 {
                                                     // Exactly eight digits, which matches the footer's
                                                     // text: "12345678" passes and "1234567" fails.
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^\d{8}$",
                                                     Header = "Введите номер счета",
                                                     Footer = "Номер счета состоит из 8-ми цифр"
                                                 },
                                             },
                                };

            // Entry under ecommerce whose provider, per its note, sends card details by SMS to the
            // entered phone number.
            var visavirtuon = new ProviderElement
                              {
                                  Parent = GetGroupByCode("ecommerce"),
                                  UIElement = new UIElementInfo()
                                              {
                                                  Label = "Visa Virtuon Платина",
                                                  Image = "visavirtuon.png",
                                              },
                              };
            // Provider "503" uses the same ten-digit phone layout with Prefix "8" as the qiwi
            // entry, but sets a MinSum of 100.
            visavirtuon.Provider = new Provider()
                                   {
                                       ProviderId = "503",
                                       Fields = new List<IField>()
                                                {
                                                    new TextField()
                                                    {
                                                        // Ten digits exactly, and the footer tells the user
                                                        // to leave out the leading eight. So "9123456789"
                                                        // passes and "89123456789" fails, which matches that
                                                        // instruction.
                                                        FieldType = FieldTypeEnum.Regular,
                                                        RegularExpression = @"^\d{10}$",
                                                        Prefix = "8",
                                                        Header = "Введите номер телефона (10 цифр)",
                                                        Footer =
                                                            "Внимание! Номер телефона вводится без 'восьмерки'"
                                                    },
                                                },
                                       Notes = new List<ProviderNote>()
                                               {
                                                   new ProviderNote()
                                                   {
                                                       // The note says the purchased card's number, CVV2
                                                       // and expiry date reach the payer by SMS at the
                                                       // phone number entered. That is why the single field
                                                       // is a phone number.
                                                       NoteType = NoteType.Regular,
                                                       NoteText =
                                                           "Реквизиты купленной карты (Номер карты, CVV2 и срок действия карты) приходят плательщику по SMS на указанный номер телефона"
                                                   },
                                               },
                                       MinSum = 100,
                                   };

            // Single-field entry under ecommerce for an account number.
            var rbkmoney = new ProviderElement
                           {
                               Parent = GetGroupByCode("ecommerce"),
                               UIElement = new UIElementInfo()
                                           {
                                               Label = "RBK Money",
                                               Image = "rbkmoney.png",
                                           },
                           };

            // Provider "506" sets no notes and no sum bounds.
            rbkmoney.Provider = new Provider()
                                {
                                    ProviderId = "506",
                                    Fields = new List<IField>()
                                             {
                                                 new TextField()
                                                 {
                                                     // Accepts 7 to 15 digits: "1234567" passes and
                                                     // "123456" fails.
                                                     FieldType = FieldTypeEnum.Regular,
                                                     RegularExpression = @"^\d{7,15}$",
                                                     Header = "Введите номер счета"
                                                 }
                                             }
                                };

            // Instead of building a new element, this fetches the existing provider with id "4425"
            // and appends it to the ecommerce group's Childs. This method does not change that
            // element's Parent or display data.
            GetGroupByCode("ecommerce")
                .Childs.Add(GetProviderById("4425"));

            // Single-field entry under ecommerce whose field asks for an ID rather than an account
            // number.
            var moneyonline = new ProviderElement
                              {
                                  Parent = GetGroupByCode("ecommerce"),
                                  UIElement = new UIElementInfo()
                                              {
                                                  Label = "Деньги Online",
                                                  Image = "moneyonline.png",
                                              },
                              };

            // Provider "509" has one unkeyed ID field and nothing else.
            moneyonline.Provider = new Provider()
                                   {
                                       ProviderId = "509",
                                       Fields = new List<IField>()
                                                {
                                                    new TextField()
                                                    {
                                                        // Accepts 5 to 15 digits: "12345" passes and "1234"
                                                        // fails.
                                                        FieldType = FieldTypeEnum.Regular,
                                                        RegularExpression = @"^\d{5,15}$",
                                                        Header = "Введите ID"
                                                    },
                                                },
                                   };

            // Single-field entry under ecommerce for an account number.
            var telemoney = new ProviderElement
                            {
                                Parent = GetGroupByCode("ecommerce"),
                                UIElement = new UIElementInfo()
                                            {
                                                Label = "TeleMoney",
                                                Image = "telemoney.png",
                                            },
                            };

            // Provider "529" has the loosest numeric rule in this method.
            telemoney.Provider = new Provider()
                                 {
                                     ProviderId = "529",
                                     Fields = new List<IField>()
                                              {
                                                  new TextField()
                                                  {
                                                      // Any 1 to 20 digits, so "0" passes, as does a
                                                      // 20-digit number; an empty value or 21 digits
                                                      // fails.
                                                      FieldType = FieldTypeEnum.Regular,
                                                      RegularExpression = @"^\d{1,20}$",
                                                      Header = "Введите номер счета"
                                                  }
                                              }
                                 };

            // Reuses the qiwi entry's image "qiwivisawallet.png" under a different label. Its
            // provider has its own id "5000o".
            var qiwiwallet = new ProviderElement
                             {
                                 Parent = GetGroupByCode("ecommerce"),
                                 UIElement = new UIElementInfo()
                                             {
                                                 Label = "Пополнение кошелька Qiwi",
                                                 Image = "qiwivisawallet.png",
                                             },
                             };
            // Unlike provider "5000", this one sets no Prefix, footer, notes or MinSum. It shares
            // only the ten-digit rule.
            qiwiwallet.Provider = new Provider()
                                  {
                                      ProviderId = "5000o",
                                      Fields = new List<IField>()
                                               {
                                                   new TextField()
                                                   {
                                                       // Exactly ten digits, with the header asking for the
                                                       // phone number without the 8: "9123456789" passes
                                                       // and "89123456789" fails.
                                                       FieldType = FieldTypeEnum.Regular,
                                                       RegularExpression = @"^\d{10}$",
                                                       Header = "Введите номер телефона(Без 8-ки)"
                                                   },
                                               },
                                  };

            // Last newly built entry under ecommerce, with a single account field.
            var intellectmoney = new ProviderElement
                                 {
                                     Parent = GetGroupByCode("ecommerce"),
                                     UIElement = new UIElementInfo()
                                                 {
                                                     Label = "IntellectMoney",
                                                     Image = "intellectmoney.png",
                                                 },
                                 };

            // Provider "526" has one unkeyed field and no sum bounds.
            intellectmoney.Provider = new Provider()
                                      {
                                          ProviderId = "526",
                                          Fields = new List<IField>()
                                                   {
                                                       new TextField()
                                                       {
                                                           // Exactly ten digits, the same rule used by the qiwi
                                                           // and visavirtuon phone fields but applied here to
                                                           // an account number.
                                                           FieldType = FieldTypeEnum.Regular,
                                                           RegularExpression = @"^\d{10}$",
                                                           Header = "Введите номер счета"
                                                       }
                                                   }
                                      };

            // Like the "4425" step above, this appends an existing provider, looked up by the id
            // "addprv", to the ecommerce group's Childs. Because it is the method's last
            // statement, the Add runs after every new element above has been constructed.
            GetGroupByCode("ecommerce")
                .Childs.Add(GetProviderById("addprv"));
        }
    }
}
