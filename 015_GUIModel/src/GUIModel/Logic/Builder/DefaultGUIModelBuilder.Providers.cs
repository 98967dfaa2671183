/*
 * Builds part of a GUI model tree of payment provider entries, plus the lookup helpers that
 * placement relies on. Each entry is an object initializer whose Parent is found by group code, so
 * where it lands depends on GetGroupByCode finding that group among the descendants of Root.
 * Lookups use two shared static lists, CurrentGroups and CurrentProviders, which CheckStructure
 * resets and FormStructs fills by a depth-first walk. A lookup miss triggers one rescan before it
 * fails with ArgumentException. So the lists must exist, and the target groups must already be in
 * the tree, before either build method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GUIModel.Model;
using GUIModel.Model.ProviderModel;
using GUIModel.Model.ProviderModel.Fields;

namespace GUIModel.Logic.Builder {
    internal static partial class DefaultGUIModelBuilder {
        #region Build addition methods



        /// <summary>
        /// Adds the entries placed under the "hidden" group. Each created element is dropped right
        /// after construction, so it stays in the model only if assigning Parent links it into the
        /// parent's children; nothing here returns or stores it. The "hidden" group is looked up
        /// once per element; once the first lookup succeeds, the group sits in CurrentGroups and
        /// every later lookup is a cache hit, with no rescan.
        /// </summary>
        private static void BuildProviders() {
            new ProviderElement {
                // If no group with code "hidden" is reachable from Root, GetGroupByCode throws
                // here and none of the later entries in this method are created.
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo {
                    Label = "Мобильный телефон",                    Image = "mobile.png",
                },
                Provider = new Provider {
                    ProviderId = "mbl",
                    Fields = new List<IField> {
                        new TextField {
                            // The single phone-type text field is the whole Fields list for this
                            // entry. The next entry uses the same field shape.
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    }
                },
            };

            new ProviderElement
            {
                // Same parent and single phone field as the previous entry; only the id, label and
                // image differ.
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo {
                    Label = "Оператор не определен",                    Image = "unknown.png",
                },
                Provider = new Provider {
                    ProviderId = "unknown",
                    Fields = new List<IField> {
                        new TextField {                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    }
                },
            };

            // Fields is set to an empty list rather than left unset, so this entry has exactly
            // zero fields. The next entry does the same.
            new ProviderElement {
                Parent = GetGroupByCode("hidden"),

                UIElement = new UIElementInfo {
                    Label = "Добавить провайдер",                    Image = "addprovider.png",
                },

                Provider = new Provider { ProviderId = "addprv", Fields = new List<IField>() },
            };

            // The only entry in this method that sets Prority, here to 2000000; every other entry
            // leaves it unset.
            new ProviderElement {
                Parent = GetGroupByCode("hidden"),

                UIElement = new UIElementInfo {
                    Label = "Я уже платил",                    Image = "alreadypay.png",
                    Prority = 2000000,
                },

                Provider = new Provider { ProviderId = "alreadypay", Fields = new List<IField>() },
            };


            // From here to the end of the method, each entry shares one pattern: parent "hidden",
            // a single FieldTypeEnum.Regular text field and no Requisites.
            new ProviderElement
            {
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo
                {
                    Label = "Лотерейный билет",
                    Image = "normevosellticket.png",
                },
                Provider = new Provider
                {
                    ProviderId = "4540b",
                    Fields = new List<IField>
                    {
                        new TextField {
                            FieldType = FieldTypeEnum.Regular,
                        },
                    }
                },
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo
                {
                    Label = "Выигрыш лотереи",
                    Image = "normevopickupwin.png",
                },
                Provider = new Provider
                {
                    ProviderId = "4050c",
                    Fields = new List<IField>
                    {
                        new TextField {
                            FieldType = FieldTypeEnum.Regular,
                        },
                    }
                },
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo
                {
                    Label = "Предварительная оплата",
                    Image = "normevobalanceup.png",
                },
                Provider = new Provider
                {
                    ProviderId = "4050d",
                    Fields = new List<IField>
                    {
                        new TextField {
                            FieldType = FieldTypeEnum.Regular,
                        },
                    }
                },
            };

            // This entry repeats the label and image of the "4050d" entry above and differs only
            // in ProviderId "4050x". Id-based lookups and FormStructs keep the two apart, because
            // registration is keyed on the id, not the label.
            new ProviderElement
            {
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo
                {
                    Label = "Предварительная оплата",
                    Image = "normevobalanceup.png",
                },
                Provider = new Provider
                {
                    ProviderId = "4050x",
                    Fields = new List<IField>
                    {
                        new TextField {
                            FieldType = FieldTypeEnum.Regular,
                        },
                    }
                },
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo
                {
                    Label = "Пополнение счета мобильного телефона",
                    Image = "normevocashoutmobile.png",
                },
                Provider = new Provider
                {
                    ProviderId = "4050e",
                    Fields = new List<IField>
                    {
                        new TextField {
                            FieldType = FieldTypeEnum.Regular,
                        },
                    }
                },
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo
                {
                    Label = "Пополнение банковской карты",
                    Image = "normevocashoutcard.png",
                },
                Provider = new Provider
                {
                    ProviderId = "4050g",
                    Fields = new List<IField>
                    {
                        new TextField {
                            FieldType = FieldTypeEnum.Regular,
                        },
                    }
                },
            };

            new ProviderElement
            {
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo
                {
                    Label = "Вывод наличных средств",
                    Image = "normevocashoutcoin.png",
                },
                Provider = new Provider
                {
                    ProviderId = "4050f",
                    Fields = new List<IField>
                    {
                        new TextField {
                            FieldType = FieldTypeEnum.Regular,
                        },
                    }
                },
            };

            // The only entry in this method that sets MaxSum, here to 19999; MinSum is not set on
            // it.
            new ProviderElement
            {
                Parent = GetGroupByCode("hidden"),
                UIElement = new UIElementInfo
                {
                    Label = "Возврат списания баланса",
                    Image = "normevobalancereturn.png",
                },
                Provider = new Provider
                {
                    ProviderId = "4050r",
                    Fields = new List<IField>
                    {
                        new TextField {
                            FieldType = FieldTypeEnum.Regular,
                        },
                    },
                    MaxSum = 19999,
                },
            };
        }

        #endregion // Build addition methods

        #region Search methods

        /// <summary>
        /// Returns the first group whose GroupCode equals groupCode. It first searches the cached
        /// CurrentGroups; on a miss it walks Root again through FormStructs, which appends groups
        /// attached since the last scan, and then searches once more. Example: right after the
        /// group "mtsMobile" is created, the first search misses, the rescan adds it, the second
        /// search returns it, and later lookups hit the cache directly.
        /// </summary>
        private static GroupElement GetGroupByCode(string groupCode) {
            // Count and then FirstOrDefault scan the list twice. Because Count is above zero,
            // FirstOrDefault never returns null here. If CurrentGroups is null, LINQ throws
            // ArgumentNullException, so the list must have been created first (CheckStructure does
            // this).
            if (CurrentGroups.Count(x => x.GroupCode == groupCode) > 0) {
                return CurrentGroups.FirstOrDefault(x => x.GroupCode == groupCode);
            }

            // The rescan does not clear the list. Groups removed from the tree since the last scan
            // stay cached, and a code already cached keeps its earlier group.
            FormStructs(Root);

            if (CurrentGroups.Count(x => x.GroupCode == groupCode) > 0) {
                return CurrentGroups.FirstOrDefault(x => x.GroupCode == groupCode);
            }

            // Reached only when both the cache search and the post-rescan search fail; the message
            // says no group with this code was found.
            throw new ArgumentException("Группа с таким кодом не найдена!");
        }

        /// <summary>
        /// Same two-pass pattern as GetGroupByCode, keyed on Provider.ProviderId over
        /// CurrentProviders. Because FormStructs keeps only the first element per id, this returns
        /// whichever element with that id the depth-first walk reached first.
        /// </summary>
        private static ProviderElement GetProviderById(string providerId) {
            // Every cached element's Provider must be non-null, or the lambda throws
            // NullReferenceException while scanning.
            if (CurrentProviders.Count(x => x.Provider.ProviderId == providerId) > 0) {
                return CurrentProviders.FirstOrDefault(x => x.Provider.ProviderId == providerId);
            }

            // Appends providers attached anywhere under Root since the last scan; existing cache
            // entries are kept, not refreshed.
            FormStructs(Root);

            if (CurrentProviders.Count(x => x.Provider.ProviderId == providerId) > 0) {
                return CurrentProviders.FirstOrDefault(x => x.Provider.ProviderId == providerId);
            }

            // Thrown only when no provider with this id is found even after the rescan.
            throw new ArgumentException("Провайдер с таким id не найден!");
        }

        #endregion // Search methods

        #region Check methods

        /// <summary>
        /// Rebuilds both caches from scratch. Fresh lists drop every entry from earlier scans,
        /// including elements no longer in the tree, and one full walk of Root then refills them.
        /// This is the only place in the file where the lists are created, and the lookup methods
        /// assume both are non-null.
        /// </summary>
        private static void CheckStructure() {
            CurrentGroups = new List<GroupElement>();
            CurrentProviders = new List<ProviderElement>();
            // Root itself is never registered, only its descendants, because FormStructs inspects
            // the children of the element it is given.
            FormStructs(Root);
        }

        /// <summary>
        /// Depth-first, pre-order walk over element.Childs: each child is registered, then its
        /// whole subtree is visited before the next sibling. Registration is first-wins: a group
        /// whose GroupCode, or a provider whose ProviderId, is already listed is skipped. Example:
        /// if two providers under different branches both have id "7", the one in the branch that
        /// comes first in Childs order is kept. Each Count check scans the whole list, so
        /// registering n elements costs on the order of n squared comparisons.
        /// </summary>
        private static void FormStructs(GUIElement element) {
            // Childs must be non-null for every element reached; a null collection makes foreach
            // throw NullReferenceException. Recursion depth equals tree depth.
            foreach (GUIElement childElement in element.Childs) {
                // The two type checks are independent, and the recursion below runs for every
                // child. So groups, providers and any other GUIElement kind are all descended
                // into.
                if (childElement is GroupElement) {
                    GroupElement group = childElement as GroupElement;
                    // GroupCode values compare with string ==, which is ordinal and
                    // case-sensitive, so "Mobile" and "mobile" would be separate groups.
                    if (CurrentGroups.Count(x => x.GroupCode == group.GroupCode) == 0) {
                        CurrentGroups.Add(group);
                    }
                }
                if (childElement is ProviderElement) {
                    ProviderElement provider = childElement as ProviderElement;
                    // provider.Provider must be non-null both for this child and for every
                    // provider already cached, since the lambda reads Provider.ProviderId on each.
                    if (CurrentProviders.Count(x => x.Provider.ProviderId == provider.Provider.ProviderId) == 0) {
                        CurrentProviders.Add(provider);
                    }
                }

                // Runs for every child whatever its type, so elements nested under providers or
                // other element kinds are registered too.
                FormStructs(childElement);
            }
        }

        #endregion // Check methods
        


        /// <summary>
        /// Builds the mobile entries in a fixed order: first a wrapper group "mtsMobile" under
        /// "mobile", then two entries under that wrapper, then the remaining entries directly under
        /// "mobile". The wrapper must be created before its children, because their Parent lookup
        /// searches the tree for "mtsMobile".
        /// </summary>
        private static void BuildProviders1() {
            // A group rather than a provider, marked with IsProviderWrapper = true; it gets its
            // own GroupCode so later entries can name it as their parent.
            new GroupElement {
                // Needs a group with code "mobile" reachable from Root. Otherwise
                // ArgumentException is thrown here and no entries are added by this method.
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "MTC mobile",                    Image = "mts.png",
                },
                GroupCode = "mtsMobile",
                IsProviderWrapper = true,
            };

            // One of the few entries that also carry Requisites, with a legal name and a phone
            // number, next to its single phone field.
            new ProviderElement {
                // This lookup misses the cache, because "mtsMobile" was only just created.
                // GetGroupByCode then rescans Root and finds the group only if assigning Parent
                // above linked it into the children of "mobile". The next lookup for it hits the
                // cache.
                Parent = GetGroupByCode("mtsMobile"),
                UIElement = new UIElementInfo {
                    Label = "МТС mobile",                    Image = "mts.png",
                },
                Provider = new Provider {
                    ProviderId = "1",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                    Requisites = new Requisites {
                        LegalName = "ПАО \"МТС\"",                        Phone = "7-800-250-0890",
                    },
                },
            };

            new ProviderElement {
                // Same parent, phone field and Requisites as the entry above; the label differs.
                Parent = GetGroupByCode("mtsMobile"),
                UIElement = new UIElementInfo {
                    Label = "МТС mobile ЛС",                    Image = "mts.png",
                },
                Provider = new Provider {
                    ProviderId = "1",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                    Requisites = new Requisites {
                        LegalName = "ПАО \"МТС\"",                        Phone = "7-800-250-0890",
                    },
                },
            };

            // From here on, entries attach directly to "mobile" instead of the wrapper. This one
            // and the next two carry Requisites; the rest do not.
            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Билайн",                    Image = "beeline.png",
                },
                Provider = new Provider {
                    ProviderId = "2",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                    Requisites = new Requisites {
                        LegalName = "ПАО \"ВымпелКом\"",                        Phone = "7-800-700-0611",
                    },
                },
            };

            new ProviderElement {

                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Мегафон",                    Image = "megafon.png",
                },
                Provider = new Provider {
                    ProviderId = "3",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                    Requisites = new Requisites {
                        LegalName = "ПАО \"Мегафон\"",                        Phone = "7-800-550-0500",
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Теле2",                    Image = "tele2.png",
                },
                Provider = new Provider {
                    ProviderId = "4",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                    Requisites = new Requisites {
                        LegalName = "ООО \"Т2 РТК Холдинг\"",                        Phone = "7-800-555-0611",
                    },
                },
            };

            new ProviderElement {
                // The first entry under "mobile" with no Requisites, only a single phone field.
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Yota сотовая связь",                    Image = "yotamobile.png",
                },
                Provider = new Provider {
                    ProviderId = "106b",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                // The only entry in this method that sets MinSum, here to 50; MaxSum is not set on
                // it.
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Aiva mobile",                    Image = "aiva.png",
                },
                Provider = new Provider {
                    ProviderId = "41",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                    MinSum = 50,
                },
            };

            // The remaining entries share one shape: parent "mobile", one MobilePhone text field,
            // no Requisites and no sum limits. Only ProviderId, label and image change.
            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Мотив",                    Image = "motiv.png",
                },
                Provider = new Provider {
                    ProviderId = "11",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Алло Инкогнито",                    Image = "alloinkognito.png",
                },
                Provider = new Provider {
                    ProviderId = "10",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Win mobile",                    Image = "winmobile.png",
                },
                Provider = new Provider {
                    ProviderId = "36",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Матрикс Телеком",                    Image = "matrixtelecom.png",
                },
                Provider = new Provider {
                    ProviderId = "21",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Таттелеком (Летай)",                    Image = "tattelecom.png",
                },
                Provider = new Provider {
                    ProviderId = "39",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Телетай",                    Image = "teletie.png",
                },
                Provider = new Provider {
                    ProviderId = "40",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Безлимит",                    Image = "bezlimit.png",
                },
                Provider = new Provider {
                    ProviderId = "53",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Тинькофф Мобайл",                    Image = "tinkoffmobile.png",
                },
                Provider = new Provider {
                    ProviderId = "57",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Волна Мобайл",                    Image = "volnamob.png",
                },
                Provider = new Provider {
                    ProviderId = "58",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "V-Tell",                    Image = "vtell.png",
                },
                Provider = new Provider {
                    ProviderId = "59",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "ВК Мобайл",                    Image = "vkmobile.png",
                },
                Provider = new Provider {
                    ProviderId = "61",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };

            // Last entry of the method. The additions become visible in CurrentGroups and
            // CurrentProviders only after a later lookup miss or a CheckStructure rescan walks the
            // tree again.
            new ProviderElement {
                Parent = GetGroupByCode("mobile"),
                UIElement = new UIElementInfo {
                    Label = "Сбермобайл",                    Image = "sbermobile.png",
                },
                Provider = new Provider {
                    ProviderId = "62",
                    Fields = new List<IField> {
                        new TextField {
                            FieldType = FieldTypeEnum.MobilePhone,
                        },
                    },
                },
            };
        }
    }
}
