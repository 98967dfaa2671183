using System.Collections.Generic;
using System.Linq;
using Core.Finances.Payments;
using Core.Settings.Custom.Interface;
using GUIModel.Logic;
using GUIModel.Model;
using ui.Shared.Structs;

namespace ZenneTro.UI.Helpers
{
    /// <summary>
    /// Класс - обертка дерева провайдеров.
    /// </summary>
    public static class GUIElementFacade
    {
        #region MainButtons

        /// <summary>
        /// Список списка провайдеров для отображения на главной в списке провайдеров.
        /// </summary>
        private static string[] MainProviders = new[] { "1", "2", "3", "4", "525", "5025" };

        /// <summary>
        /// Провайдеры с фиксированной суммой платежа.
        /// </summary>
        private static readonly string[] FixedSumProviders = new[] { "4539a", "4406f" };

        /// <summary>
        /// Лист провайдеров для отображения на главной в списке провайдеров.
        /// </summary>
        private static List<GUIElement> TopProviders { get; set; }

        /// <summary>
        /// Явный список провайдеров для отображения на главной в списке провайдеров.
        /// </summary>
        private static List<string> FixedTopProviders { get; set; }

        /// <summary>
        /// Кнопка, отображающая банки и платежные системы.
        /// </summary>
        private static GUIElement SecondButton { get; set; }

        /// <summary>
        /// Кнопка, отображающая востребованные сервисы.
        /// </summary>
        private static GUIElement ThirdButton { get; set; }

        static GUIElementFacade()
        {
            SecondButton = GUIModelWrapper.GetGroupByCode("banks");
            ThirdButton = GUIModelWrapper.GetGroupByCode("overseas");
        }

        /// <summary>
        /// Задать кнопку выбора группы
        /// </summary>
        /// <returns>Две группы сервисов на выбор</returns>
        public static IList<GUIElement> GetTwoButtons()
        {
            IList<GUIElement> groups = new List<GUIElement>();

            groups.Add(SecondButton);
            groups.Add(ThirdButton);

            return groups;
        }

        public static IList<GUIElement> GetTwoButtonsQiwi()
        {
            IList<GUIElement> groups = new List<GUIElement>();

            groups.Add(GUIModelWrapper.GetGroupByCode("bookmaker"));
            groups.Add(ThirdButton);

            return groups;
        }

        /// <summary>
        /// Получить список групп верхнего уровня
        /// </summary>
        /// <returns></returns>
        public static IList<GUIElement> GetTopLevelGroups(InterfaceTheme theme)
        {
            IList<GUIElement> groups = new List<GUIElement>();

            #region QIWI

            groups.Add(GUIModelWrapper.GetProviderById("mbl"));
            groups.Add(GUIModelWrapper.GetGroupByCode("internet"));
            groups.Add(GUIModelWrapper.GetGroupByCode("tv"));
            groups.Add(GUIModelWrapper.GetGroupByCode("other"));
            groups.Add(GUIModelWrapper.GetGroupByCode("ecommerce"));
            groups.Add(GUIModelWrapper.GetGroupByCode("banks"));
            groups.Add(GUIModelWrapper.GetGroupByCode("utilities"));
            groups.Add(GUIModelWrapper.GetGroupByCode("phone"));
            if (theme == InterfaceTheme.Regional)
            {
                groups.Add(GUIModelWrapper.GetGroupByCode("overseas"));
                groups.Add(GUIModelWrapper.GetGroupByCode("onlinegames"));
                groups.Add(GUIModelWrapper.GetGroupByCode("catalogs"));
                groups.Add(GUIModelWrapper.GetGroupByCode("budget"));
            }

            #endregion

            return groups;
        }

        /// <summary>
        /// Получить список популярных провайдеров, выбранных в конфигураторе
        /// или загруженных из сервера. Одновременно отображаются до 8 провайдеров
        /// </summary>
        /// <returns></returns>
        public static IList<GUIElement> GetTopProviders(InterfaceTheme theme, bool hideDisabled)
        {
            if (TopProviders == null)
            {
                TopProviders = new List<GUIElement>();

                #region FixedTopProviders
                
                if (FixedTopProviders != null)
                {
                    foreach (string str in FixedTopProviders)
                    {
                        if ((TopProviders != null && TopProviders.Count == 8 && theme == InterfaceTheme.Regional)
                            || (TopProviders != null && TopProviders.Count == 6 && theme == InterfaceTheme.Qiwi))
                        {
                            return TopProviders;
                        }

                        GUIElement element = GUIModelWrapper.GetElementById(str);
                        if (element != null && !TopProviders.Contains(element))
                        {
                            if (!hideDisabled || !(element is ProviderElement) || ((ProviderElement)element).Provider.IsEnabled)
                            {
                                GUIElement providerElement = element;
                                if (providerElement.Parent == null || (providerElement.Parent.GetId() != "hidden"))
                                {
                                    TopProviders.Add(element);
                                }
                            }
                        }
                    }
                }

                #endregion

                #region MainProviders

                if (MainProviders != null && MainProviders.Length != 0)
                {
                    foreach (string str in MainProviders)
                    {
                        if ((TopProviders != null && TopProviders.Count == 8 && theme == InterfaceTheme.Regional)
                            || (TopProviders != null && TopProviders.Count == 6 && theme == InterfaceTheme.Qiwi))
                        {
                            return TopProviders;
                        }

                        GUIElement element = GUIModelWrapper.GetElementById(str);
                        if (element != null && !TopProviders.Contains(element))
                        {
                            if (!hideDisabled || !(element is ProviderElement) || ((ProviderElement)element).Provider.IsEnabled)
                            {
                                GUIElement providerElement = element;
                                if (providerElement.Parent == null || (providerElement.Parent.GetId() != "hidden"))
                                {
                                    TopProviders.Add(element);
                                }
                            }
                        }
                    }
                }

                #endregion

                #region MostPaidProviders

                List<string> providersId = PaymentBaseWrapper.GetMostPaidProviders();
                if (providersId != null && providersId.Count > 0)
                {
                    foreach (string paidProviderId in providersId)
                    {
                        if ((TopProviders != null && TopProviders.Count == 8 && theme == InterfaceTheme.Regional)
                            || (TopProviders != null && TopProviders.Count == 6 && theme == InterfaceTheme.Qiwi))
                        {
                            return TopProviders;
                        }

                        GUIElement element = GUIModelWrapper.GetElementById(paidProviderId);
                        if (element != null && !TopProviders.Contains(element))
                        {
                            if (!hideDisabled || !(element is ProviderElement) || ((ProviderElement)element).Provider.IsEnabled)
                            {
                                GUIElement providerElement = element;
                                if (providerElement.Parent == null || (providerElement.Parent.GetId() != "hidden"))
                                {
                                    TopProviders.Add(element);
                                }
                            }
                        }
                    }
                }

                #endregion

                #region DefaultProviders

                string[] defaultProviders =
                {
                    "6097",
                    "525a",
                    "rt",
                    "5000",
                    "400",
                    "4321",
                    "502",
                    "420",
                    "401",
                    "502"
                };

                foreach (string defaultProviderId in defaultProviders)
                {
                    if ((TopProviders != null && TopProviders.Count == 8 && theme == InterfaceTheme.Regional)
                            || (TopProviders != null && TopProviders.Count == 6 && theme == InterfaceTheme.Qiwi))
                    {
                        return TopProviders;
                    }

                    GUIElement element = GUIModelWrapper.GetElementById(defaultProviderId);
                    if (element != null && !TopProviders.Contains(element))
                    {
                        if (!hideDisabled || !(element is ProviderElement) || ((ProviderElement)element).Provider.IsEnabled)
                        {
                            GUIElement providerElement = element;
                            if (providerElement.Parent == null || (providerElement.Parent.GetId() != "hidden"))
                            {
                                TopProviders.Add(element);
                            }
                        }
                    }
                }

                #endregion
            }
            return TopProviders;
        }

        /// <summary>
        /// Устанавливает тип кнопки выбора группы
        /// </summary>
        /// <param name="model">группа</param>
        public static void SetThirdButton(ThirdButtonModel model)
        {
	        switch (model.Type)
	        {
		        case ThirdButtonType.CustomTemplate:
			        ThirdButton = GUIModelWrapper.GetGroupByCode("custom");
			        break;
		        case ThirdButtonType.Overseas:
			        ThirdButton = GUIModelWrapper.GetGroupByCode("overseas");
			        break;
	        }
        }

        /// <summary>
        /// Установка явного списка провайдеров
        /// </summary>
        /// <param name="providers">Список провайдеров</param>
        public static void SetFixedTopProviders(List<string> providers)
        {
            FixedTopProviders = providers;
            TopProviders = null;
        }

        public static bool IsFixedSummProvider(string serviceID)
        {
            if (FixedSumProviders == null || FixedSumProviders.Length == 0)
            {
                return false;
            }
            return System.Array.IndexOf(FixedSumProviders, serviceID) > -1;
        }

        #endregion
    }
}
