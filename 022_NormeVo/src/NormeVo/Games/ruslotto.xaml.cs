using GUIModel.Model;
using BellaTro.Enums;
using BellaTro.Static;
using System;
using System.Windows;
using System.Windows.Controls;
using ui.advert.NormeVo.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.advert.NormeVo
{
    /// <summary>
    /// Логика взаимодействия для RusLoto.xaml
    /// </summary>
    public partial class RusLoto : Page, ILotteryPage
    {
        public event Action<NavigationBarButton> OnNavigationBarButtonClick;
        public event Action<ControlButton> OnControlButtonClick;
        public event Action<GUIElement> OnUIElementClick;
    }
}
