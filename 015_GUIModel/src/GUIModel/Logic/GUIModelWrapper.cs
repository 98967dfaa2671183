using System;
using System.Collections.Generic;
using System.Linq;
using GUIModel.Logic.Builder;
using GUIModel.Model;
using GUIModel.Model.ProviderModel.Validation;
using Helpers.Tracing;

namespace GUIModel.Logic
{
    /// <summary>
    /// Объект модели графического интерфейса
    /// Это глобальный объект (хоть он и не является Singleton). Доступ к нему можно получить в любом месте системы
    /// Получив нужное количество информации о провайдере, объект начинает работу и строит меню, провайдеров и иные объекты
    /// После чего можно использовать данную модель для отображения, перемещения и пр.
    /// Всё, кроме поиска.
    /// Основной поиск реализуется отдельно 
    /// </summary>
    public static class GUIModelWrapper
    {
        // Корень
        public static GUIElement Root { get; private set; }

        // Группы
        public static List<GroupElement> Groups { get; private set; }

        // Провайдеры
        public static List<ProviderElement> Providers { get; private set; }

        // Настраиваемая группа
        public static GroupElement CustomGroup { get; private set; }

        /// <summary>
        /// Создание модели из провайдеров, а также задание приоритетов для них
        /// </summary>
        public static void Initialize(Dictionary<string, int> priorities, Dictionary<string, Func<string, FuncResult>> functions)
        {
            // A failure is logged as critical and swallowed. Properties assigned before the
            // failing step keep their new values, and later ones keep their old values (null on
            // the first call).
            try
            {
                // Создание модели меню
                Root = DefaultGUIModelBuilder.BuildModel();
                // Получение всех групп меню
                Groups = DefaultGUIModelBuilder.GetGroups();

                // Причисление всех созданных провайдеров к нужным группам
                Providers = DefaultGUIModelBuilder.GetProviders();

                // Задание (пере-)приоритетов
                SetPriority(priorities);

                // Валидаторы
                BindValidation(functions);

                // Сортировка
                OrderBy();
            }
            catch (Exception ex)
            {
                Logs.Trace("GUIModelWrapper.Initialize()", ex, TraceCategoryEnum.CRITICAL);
            }
        }

        // Получение по коду
        public static GroupElement GetGroupByCode(string code)
        {
            // Returns null when no group has this code.
            return Groups.FirstOrDefault(x => x.GroupCode == code);
        }

        // Получение по id трегуеы идентификатор
        public static ProviderElement GetProviderById(string providerId)
        {
            // Returns null when absent. Throws if any element has no Provider.
            return Providers.FirstOrDefault(x => x.Provider.ProviderId == providerId);
        }

        // Получение по id трегуеы идентификатор
        public static GUIElement GetElementById(string id)
        {
            // Поиск по провайдерам
            GUIElement result = GetProviderById(id);

            // Поиск по группам
            if (result == null)
            {
                result = GetGroupByCode(id);
            }

            return result;
        }


        // Получение провайдеров по региону
        public static List<ProviderElement> GetProvidersByRegion(int region)
        {
            var result = new List<ProviderElement>();

            foreach (var provider in Providers)
            {
                // Providers without regions never match.
                if (provider.Provider.Regions != null && provider.Provider.Regions.Contains(region))
                {
                    result.Add(provider);
                }
            }

            return result;
        }

        /// <summary>
        /// Walks up the Parent chain and checks the element itself first. Root never counts as a
        /// group, so the result is false once the walk reaches it.
        /// </summary>
        public static bool IncludedInGroup(GUIElement element, string groupCode)
        {
            // Элемент не привязан к дереву
            if (element == null)
            {
                return false;
            }

            // Дошли до конца
            if (element is GroupElement)
            {
                // Мы нашли корень. Мы в группе за него не считаем
                if (((GroupElement) element).Equals(Root))
                {
                    return false;
                }

                if (((GroupElement) element).GroupCode == groupCode)
                {
                    return true;
                }
            }

            return IncludedInGroup(element.Parent, groupCode);
        }

        /// <summary>
        /// Ids in the list become disabled and every other provider becomes enabled. A null list
        /// enables all.
        /// </summary>
        public static void MarkNotAvailableProviders(List<string> providers)
        {
            if (providers == null)
            {
                providers = new List<string>();
            }

            foreach (var provider in Providers)
            {
                provider.Provider.IsEnabled = !providers.Contains(provider.Provider.ProviderId);
            }
        }

        /// <summary>
        /// Each key is a provider and its value is the code of the target group; entries with an
        /// unknown code are skipped. An existing provider has its UI info and Provider replaced in
        /// place.
        /// </summary>
        public static void AddProviders(Dictionary<ProviderElement,string> providers)
        {
            if (providers != null)
            {
                foreach (var provider in providers.Keys)
                {
                    // Находим группу
                    var group = GetGroupByCode(providers[provider]);

                    if (group != null)
                    {
                        // Проверка в модели
                        var existsProvider = GetProviderById(provider.Provider.ProviderId);

                        // Если провайдера нет, то создаём
                        if (existsProvider == null)
                        {
                            // Дополнительный провайдер

                            // Костыль
                            var addProvider = false;
                            // If the group's last child is the "addprv" element, it is taken off
                            // here and re-added after the new provider, so it stays last.
                            if (group.Childs.Count != 0)
                            {
                                if (group.Childs[group.Childs.Count - 1] is ProviderElement && group.Childs[group.Childs.Count - 1].Equals(GetProviderById("addprv")))
                                {
                                    group.Childs.RemoveAt(group.Childs.Count - 1);
                                    addProvider = true;
                                }
                            }

                            // Added to Childs directly, so the provider's Parent is left unchanged
                            // and IncludedInGroup does not see this group.
                            group.Childs.Add(provider);

                            // Добавление в модель
                            if (!Providers.Contains(provider))
                            {
                                Providers.Add(provider);
                            }

                            if (addProvider)
                            {
                                // Добавление плашки
                                group.Childs.Add(GetProviderById("addprv"));
                            }
                        }
                        else
                        {
                            // Переписывание
                            var enabled = existsProvider.Provider.IsEnabled;

                            existsProvider.UIElement = provider.UIElement;
                            existsProvider.Provider = provider.Provider;
                            existsProvider.Provider.IsEnabled = enabled;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The group is created once; later calls rename it and refill it. Ids with no loaded
        /// provider are skipped. Root and Groups must already be set by Initialize.
        /// </summary>
        public static void CreateCustomGroup(string name, List<string> providers)
        {
            // Создание группы (если ее не существует)
            if (CustomGroup == null)
            {
                // Parent is set in the initializer, so the setter also appends the group to Root's
                // children.
                CustomGroup = new GroupElement()
                {
                    Parent = Root,
                    UIElement = new UIElementInfo {Label = name, Image = "Custom.png"},
                    GroupCode = "custom"
                };

                Groups.Add(CustomGroup);
            }
            else
            {
                // Переименовывание
                CustomGroup.UIElement = new UIElementInfo { Label = name, Image = "Custom.png" };
                // Очищение
                CustomGroup.Childs.Clear();
            }

            if (providers != null)
            {
                // Добавление провайдеров
                foreach (var provider in providers)
                {
                    var prv = GetProviderById(provider);

                    if (prv != null)
                    {
                        CustomGroup.Childs.Add(prv);
                    }
                }
            }
        }

        /// <summary>
        /// A wrapper group gets the sum of its listed children, e.g. children at 5 and 7 give 12;
        /// unlisted children add 0. Other groups get 1000000 and so sort ahead of any wrapper group
        /// summing below that. Providers missing from priorities keep their current value.
        /// priorities must not be null.
        /// </summary>
        private static void SetPriority(Dictionary<string, int> priorities)
        {
            // Группы
            foreach (var group in Groups)
            {
                var prority = 0;

                // Если у нас группа, содержащая в себе провайдеров, приоритет будет являться сумамрным для всех провайдеров
                if (@group.IsProviderWrapper)
                {
                    foreach (var child in @group.Childs)
                    {
                        if (child is ProviderElement && priorities.ContainsKey(((ProviderElement)child).Provider.ProviderId))
                        {
                            prority = prority + priorities[((ProviderElement)child).Provider.ProviderId];
                        }
                    }
                }
                else
                {
                    prority = 1000000;
                }

                group.UIElement.Prority = prority;
            }

            // Провайдеры
            foreach (var provider in Providers)
            {
                if (priorities.ContainsKey(provider.Provider.ProviderId))
                {
                    provider.UIElement.Prority = priorities[provider.Provider.ProviderId];
                }
            }
        }

        private static void BindValidation(Dictionary<string, Func<string, FuncResult>> functions)
        {
            if (functions != null)
            {
                foreach (var key in functions.Keys)
                {
                    // Нет привязки по провайдерам, пропускаем
                    var prov = Providers.FirstOrDefault(x => x.Provider.ProviderId == key);
                    if (prov != null)
                    {
                        // Any existing Validation is replaced by a strong offline one wrapping the
                        // given function. Keys without a loaded provider are ignored.
                        prov.Provider.Validation = Model.ProviderModel.Validation.Validation.CreateOffline(true, functions[key]);
                    }
                }
            }
        }

        // Сортировка
        private static void OrderBy()
        {
            // Сортировка в группах
            foreach (var group in Groups)
            {
                // Highest priority comes first. OrderByDescending is stable, so equal priorities
                // keep the builder's order. Childs gets a new list.
                group.Childs = group.Childs.OrderByDescending(x => x.UIElement.Prority).ToList();
            }
        }




    }
}
