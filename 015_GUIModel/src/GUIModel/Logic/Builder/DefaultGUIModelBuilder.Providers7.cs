/*
 * Builds part of a static tree of UI groups and provider entries in one pass with no branches.
 * First it creates a run of region groups whose parent is the group returned for the "utilities"
 * code. Then it creates provider elements whose parent is one of those region groups, found by its
 * code string, plus one nested group under subject77 that holds its own providers. Each provider
 * element gets a label and image, a Provider with a string id, and an ordered list of input fields
 * whose regular expressions and optional validators describe accepted input; some also get a
 * Regions array, a Validation object or display notes. All linking goes through GetGroupByCode and
 * GetProviderById, and each group is created with its code before any element below names that
 * code.
 */
using GUIModel.Model;
using GUIModel.Model.ProviderModel;
using GUIModel.Model.ProviderModel.Fields;
using GUIModel.Model.ProviderModel.Validation;
using GUIModel.FieldValidators;
using System.Collections.Generic;

namespace GUIModel.Logic.Builder
{
    static partial class DefaultGUIModelBuilder
    {
		#region Provider building 7

		/// <summary>
		/// Runs top to bottom with no loops or conditions, so the resulting tree depends only on
		/// statement order and on what GetGroupByCode and GetProviderById return for each literal
		/// code. Everything is built from literals. Groups get a Parent, a UIElementInfo and a
		/// GroupCode; provider elements get a Parent, a UIElementInfo and a Provider. Nothing is
		/// returned: the results stay attached through Parent links and the Childs lists touched
		/// here. The codes are plain strings, so the compiler does not catch a typo in a
		/// GetGroupByCode argument; what happens at run time is up to that lookup.
		/// </summary>
		private static void BuildProviders7()
        { 
            // First of the region groups. Each one repeats the same steps: construct it, set
            // Parent to the group returned for "utilities", attach a UIElementInfo with a label
            // and an image, then set GroupCode. The label prefix, the image file name and the code
            // all carry the same two-digit number: here the label begins "77 - ", the image is
            // "subject77.png" and the code is "subject77". Changing a region therefore means
            // editing all three, together with every later GetGroupByCode call that uses that
            // code.
            GroupElement groupElement41 = new GroupElement();
            // GetGroupByCode("utilities") is called again for every region group instead of being
            // held in a local. Every call passes the same literal, so all region groups built here
            // point at whatever that lookup returns for "utilities".
            groupElement41.Parent = GetGroupByCode("utilities");
            groupElement41.UIElement = new UIElementInfo()
            {
                Label = "77 - Москва и Московская область",
                Image = "subject77.png"
            };
            // GroupCode is assigned last, after Parent and UIElement. Provider elements further
            // down find their parent by this exact string; group 77's code is used by several
            // GetGroupByCode calls near the end of the method. The lookups below write the codes
            // with two-digit padding, as in "subject01", so a code changed here must be changed in
            // those calls too.
            groupElement41.GroupCode = "subject77";
            // Groups are created in the order 77 and 78 first, then the rest in ascending number
            // from 01. Every label keeps the "NN - name" shape with a two-digit prefix, so
            // comparing the prefixes as text gives the same order as comparing the numbers.
            GroupElement groupElement42 = new GroupElement();
            groupElement42.Parent = GetGroupByCode("utilities");
            groupElement42.UIElement = new UIElementInfo()
            {
                Label = "78 - Санкт-Петербург и Ленинградская область",
                Image = "subject78.png"
            };
            groupElement42.GroupCode = "subject78";
            // Group 01 is the first region group that a provider below uses. Provider 750u is
            // parented here, and this group also receives the "addprv" element right after that
            // provider's block.
            GroupElement groupElement43 = new GroupElement();
            groupElement43.Parent = GetGroupByCode("utilities");
            groupElement43.UIElement = new UIElementInfo()
            {
                Label = "01 - Республика Адыгея",
                Image = "subject01.png"
            };
            groupElement43.GroupCode = "subject01";
            // Groups 02 through 09 are created here with the same four steps, but no provider
            // element in this method names any of them as its parent.
            GroupElement groupElement44 = new GroupElement();
            groupElement44.Parent = GetGroupByCode("utilities");
            groupElement44.UIElement = new UIElementInfo()
            {
                Label = "02 - Республика Башкортостан",
                Image = "subject02.png"
            };
            groupElement44.GroupCode = "subject02";
            GroupElement groupElement45 = new GroupElement();
            groupElement45.Parent = GetGroupByCode("utilities");
            groupElement45.UIElement = new UIElementInfo()
            {
                Label = "03 - Республика Бурятия",
                Image = "subject03.png"
            };
            groupElement45.GroupCode = "subject03";
            GroupElement groupElement46 = new GroupElement();
            groupElement46.Parent = GetGroupByCode("utilities");
            groupElement46.UIElement = new UIElementInfo()
            {
                Label = "04 - Республика Алтай",
                Image = "subject04.png"
            };
            groupElement46.GroupCode = "subject04";
            GroupElement groupElement47 = new GroupElement();
            groupElement47.Parent = GetGroupByCode("utilities");
            groupElement47.UIElement = new UIElementInfo()
            {
                Label = "05 - Республика Дагестан",
                Image = "subject05.png"
            };
            groupElement47.GroupCode = "subject05";
            GroupElement groupElement48 = new GroupElement();
            groupElement48.Parent = GetGroupByCode("utilities");
            groupElement48.UIElement = new UIElementInfo()
            {
                Label = "06 - Республика Ингушетия",
                Image = "subject06.png"
            };
            groupElement48.GroupCode = "subject06";
            GroupElement groupElement49 = new GroupElement();
            groupElement49.Parent = GetGroupByCode("utilities");
            groupElement49.UIElement = new UIElementInfo()
            {
                Label = "07 - Кабардино-Балкарская Республика",
                Image = "subject07.png"
            };
            groupElement49.GroupCode = "subject07";
            GroupElement groupElement50 = new GroupElement();
            groupElement50.Parent = GetGroupByCode("utilities");
            groupElement50.UIElement = new UIElementInfo()
            {
                Label = "08 - Республика Калмыкия",
                Image = "subject08.png"
            };
            groupElement50.GroupCode = "subject08";
            GroupElement groupElement51 = new GroupElement();
            groupElement51.Parent = GetGroupByCode("utilities");
            groupElement51.UIElement = new UIElementInfo()
            {
                Label = "09 - Республика Карачаево-Черкесия",
                Image = "subject09.png"
            };
            groupElement51.GroupCode = "subject09";
            // Group 10 holds only a single-field provider in this method, and no "addprv" append
            // is made for it. Groups 36, 53, 58, 61 and 76 are in the same position.
            GroupElement groupElement52 = new GroupElement();
            groupElement52.Parent = GetGroupByCode("utilities");
            groupElement52.UIElement = new UIElementInfo()
            {
                Label = "10 - Республика Карелия",
                Image = "subject10.png"
            };
            groupElement52.GroupCode = "subject10";
            GroupElement groupElement53 = new GroupElement();
            groupElement53.Parent = GetGroupByCode("utilities");
            groupElement53.UIElement = new UIElementInfo()
            {
                Label = "11 - Республика Коми",
                Image = "subject11.png"
            };
            groupElement53.GroupCode = "subject11";
            // Group 12 is the parent of two providers below, 1025 and 750x, and then receives the
            // "addprv" append.
            GroupElement groupElement54 = new GroupElement();
            groupElement54.Parent = GetGroupByCode("utilities");
            groupElement54.UIElement = new UIElementInfo()
            {
                Label = "12 - Республика Марий Эл",
                Image = "subject12.png"
            };
            groupElement54.GroupCode = "subject12";
            GroupElement groupElement55 = new GroupElement();
            groupElement55.Parent = GetGroupByCode("utilities");
            groupElement55.UIElement = new UIElementInfo()
            {
                Label = "13 - Республика Мордовия",
                Image = "subject13.png"
            };
            groupElement55.GroupCode = "subject13";
            GroupElement groupElement56 = new GroupElement();
            groupElement56.Parent = GetGroupByCode("utilities");
            groupElement56.UIElement = new UIElementInfo()
            {
                Label = "14 - Республика Саха (Якутия)",
                Image = "subject14.png"
            };
            groupElement56.GroupCode = "subject14";
            GroupElement groupElement57 = new GroupElement();
            groupElement57.Parent = GetGroupByCode("utilities");
            groupElement57.UIElement = new UIElementInfo()
            {
                Label = "15 - Республика Северная Осетия-Алания",
                Image = "subject15.png"
            };
            groupElement57.GroupCode = "subject15";
            GroupElement groupElement58 = new GroupElement();
            groupElement58.Parent = GetGroupByCode("utilities");
            groupElement58.UIElement = new UIElementInfo()
            {
                Label = "16 - Республика Татарстан",
                Image = "subject16.png"
            };
            groupElement58.GroupCode = "subject16";
            GroupElement groupElement59 = new GroupElement();
            groupElement59.Parent = GetGroupByCode("utilities");
            groupElement59.UIElement = new UIElementInfo()
            {
                Label = "17 - Республика Тыва",
                Image = "subject17.png"
            };
            groupElement59.GroupCode = "subject17";
            GroupElement groupElement60 = new GroupElement();
            groupElement60.Parent = GetGroupByCode("utilities");
            groupElement60.UIElement = new UIElementInfo()
            {
                Label = "18 - Удмуртская Республика",
                Image = "subject18.png"
            };
            groupElement60.GroupCode = "subject18";
            GroupElement groupElement61 = new GroupElement();
            groupElement61.Parent = GetGroupByCode("utilities");
            groupElement61.UIElement = new UIElementInfo()
            {
                Label = "19 - Республика Хакасия",
                Image = "subject19.png"
            };
            groupElement61.GroupCode = "subject19";
            GroupElement groupElement62 = new GroupElement();
            groupElement62.Parent = GetGroupByCode("utilities");
            groupElement62.UIElement = new UIElementInfo()
            {
                Label = "20 - Чеченская республика",
                Image = "subject20.png"
            };
            groupElement62.GroupCode = "subject20";
            GroupElement groupElement63 = new GroupElement();
            groupElement63.Parent = GetGroupByCode("utilities");
            groupElement63.UIElement = new UIElementInfo()
            {
                Label = "21 - Чувашская Республика",
                Image = "subject21.png"
            };
            groupElement63.GroupCode = "subject21";
            GroupElement groupElement64 = new GroupElement();
            groupElement64.Parent = GetGroupByCode("utilities");
            groupElement64.UIElement = new UIElementInfo()
            {
                Label = "22 - Алтайский край",
                Image = "subject22.png"
            };
            groupElement64.GroupCode = "subject22";
            // Groups 23 and 56 each receive three providers below. Only group 77 receives more:
            // four providers plus a nested group.
            GroupElement groupElement65 = new GroupElement();
            groupElement65.Parent = GetGroupByCode("utilities");
            groupElement65.UIElement = new UIElementInfo()
            {
                Label = "23 - Краснодарский край",
                Image = "subject23.png"
            };
            groupElement65.GroupCode = "subject23";
            GroupElement groupElement66 = new GroupElement();
            groupElement66.Parent = GetGroupByCode("utilities");
            groupElement66.UIElement = new UIElementInfo()
            {
                Label = "24 - Красноярский край",
                Image = "subject24.png"
            };
            groupElement66.GroupCode = "subject24";
            GroupElement groupElement67 = new GroupElement();
            groupElement67.Parent = GetGroupByCode("utilities");
            groupElement67.UIElement = new UIElementInfo()
            {
                Label = "25 - Приморский край",
                Image = "subject25.png"
            };
            groupElement67.GroupCode = "subject25";
            GroupElement groupElement68 = new GroupElement();
            groupElement68.Parent = GetGroupByCode("utilities");
            groupElement68.UIElement = new UIElementInfo()
            {
                Label = "26 - Ставропольский край",
                Image = "subject26.png"
            };
            groupElement68.GroupCode = "subject26";
            GroupElement groupElement69 = new GroupElement();
            groupElement69.Parent = GetGroupByCode("utilities");
            groupElement69.UIElement = new UIElementInfo()
            {
                Label = "27 - Хабаровский край",
                Image = "subject27.png"
            };
            groupElement69.GroupCode = "subject27";
            GroupElement groupElement70 = new GroupElement();
            groupElement70.Parent = GetGroupByCode("utilities");
            groupElement70.UIElement = new UIElementInfo()
            {
                Label = "28 - Амурская область",
                Image = "subject28.png"
            };
            groupElement70.GroupCode = "subject28";
            GroupElement groupElement71 = new GroupElement();
            groupElement71.Parent = GetGroupByCode("utilities");
            groupElement71.UIElement = new UIElementInfo()
            {
                Label = "29 - Архангельская область",
                Image = "subject29.png"
            };
            groupElement71.GroupCode = "subject29";
            GroupElement groupElement72 = new GroupElement();
            groupElement72.Parent = GetGroupByCode("utilities");
            groupElement72.UIElement = new UIElementInfo()
            {
                Label = "30 - Астраханская область",
                Image = "subject30.png"
            };
            groupElement72.GroupCode = "subject30";
            GroupElement groupElement73 = new GroupElement();
            groupElement73.Parent = GetGroupByCode("utilities");
            groupElement73.UIElement = new UIElementInfo()
            {
                Label = "31 - Белгородская область",
                Image = "subject31.png"
            };
            groupElement73.GroupCode = "subject31";
            GroupElement groupElement74 = new GroupElement();
            groupElement74.Parent = GetGroupByCode("utilities");
            groupElement74.UIElement = new UIElementInfo()
            {
                Label = "32 - Брянская область",
                Image = "subject32.png"
            };
            groupElement74.GroupCode = "subject32";
            GroupElement groupElement75 = new GroupElement();
            groupElement75.Parent = GetGroupByCode("utilities");
            groupElement75.UIElement = new UIElementInfo()
            {
                Label = "33 - Владимирская область",
                Image = "subject33.png"
            };
            groupElement75.GroupCode = "subject33";
            GroupElement groupElement76 = new GroupElement();
            groupElement76.Parent = GetGroupByCode("utilities");
            groupElement76.UIElement = new UIElementInfo()
            {
                Label = "34 - Волгоградская область",
                Image = "subject34.png"
            };
            groupElement76.GroupCode = "subject34";
            GroupElement groupElement77 = new GroupElement();
            groupElement77.Parent = GetGroupByCode("utilities");
            groupElement77.UIElement = new UIElementInfo()
            {
                Label = "35 - Вологодская область",
                Image = "subject35.png"
            };
            groupElement77.GroupCode = "subject35";
            GroupElement groupElement78 = new GroupElement();
            groupElement78.Parent = GetGroupByCode("utilities");
            groupElement78.UIElement = new UIElementInfo()
            {
                Label = "36 - Воронежская область",
                Image = "subject36.png"
            };
            groupElement78.GroupCode = "subject36";
            GroupElement groupElement79 = new GroupElement();
            groupElement79.Parent = GetGroupByCode("utilities");
            groupElement79.UIElement = new UIElementInfo()
            {
                Label = "37 - Ивановская область",
                Image = "subject37.png"
            };
            groupElement79.GroupCode = "subject37";
            GroupElement groupElement80 = new GroupElement();
            groupElement80.Parent = GetGroupByCode("utilities");
            groupElement80.UIElement = new UIElementInfo()
            {
                Label = "38 - Иркутская область",
                Image = "subject38.png"
            };
            groupElement80.GroupCode = "subject38";
            GroupElement groupElement81 = new GroupElement();
            groupElement81.Parent = GetGroupByCode("utilities");
            groupElement81.UIElement = new UIElementInfo()
            {
                Label = "39 - Калининградская область",
                Image = "subject39.png"
            };
            groupElement81.GroupCode = "subject39";
            GroupElement groupElement82 = new GroupElement();
            groupElement82.Parent = GetGroupByCode("utilities");
            groupElement82.UIElement = new UIElementInfo()
            {
                Label = "40 - Калужская область",
                Image = "subject40.png"
            };
            groupElement82.GroupCode = "subject40";
            GroupElement groupElement83 = new GroupElement();
            groupElement83.Parent = GetGroupByCode("utilities");
            groupElement83.UIElement = new UIElementInfo()
            {
                Label = "41 - Камчатский край",
                Image = "subject41.png"
            };
            groupElement83.GroupCode = "subject41";
            GroupElement groupElement84 = new GroupElement();
            groupElement84.Parent = GetGroupByCode("utilities");
            groupElement84.UIElement = new UIElementInfo()
            {
                Label = "42 - Кемеровская область",
                Image = "subject42.png"
            };
            groupElement84.GroupCode = "subject42";
            GroupElement groupElement85 = new GroupElement();
            groupElement85.Parent = GetGroupByCode("utilities");
            groupElement85.UIElement = new UIElementInfo()
            {
                Label = "43 - Кировская область",
                Image = "subject43.png"
            };
            groupElement85.GroupCode = "subject43";
            GroupElement groupElement86 = new GroupElement();
            groupElement86.Parent = GetGroupByCode("utilities");
            groupElement86.UIElement = new UIElementInfo()
            {
                Label = "44 - Костромская область",
                Image = "subject44.png"
            };
            groupElement86.GroupCode = "subject44";
            GroupElement groupElement87 = new GroupElement();
            groupElement87.Parent = GetGroupByCode("utilities");
            groupElement87.UIElement = new UIElementInfo()
            {
                Label = "45 - Курганская область",
                Image = "subject45.png"
            };
            groupElement87.GroupCode = "subject45";
            GroupElement groupElement88 = new GroupElement();
            groupElement88.Parent = GetGroupByCode("utilities");
            groupElement88.UIElement = new UIElementInfo()
            {
                Label = "46 - Курская область",
                Image = "subject46.png"
            };
            groupElement88.GroupCode = "subject46";
            GroupElement groupElement89 = new GroupElement();
            groupElement89.Parent = GetGroupByCode("utilities");
            groupElement89.UIElement = new UIElementInfo()
            {
                Label = "48 - Липецкая область",
                Image = "subject48.png"
            };
            groupElement89.GroupCode = "subject48";
            GroupElement groupElement90 = new GroupElement();
            groupElement90.Parent = GetGroupByCode("utilities");
            groupElement90.UIElement = new UIElementInfo()
            {
                Label = "49 - Магаданская область",
                Image = "subject49.png"
            };
            groupElement90.GroupCode = "subject49";
            GroupElement groupElement91 = new GroupElement();
            groupElement91.Parent = GetGroupByCode("utilities");
            groupElement91.UIElement = new UIElementInfo()
            {
                Label = "51 - Мурманская область",
                Image = "subject51.png"
            };
            groupElement91.GroupCode = "subject51";
            GroupElement groupElement92 = new GroupElement();
            groupElement92.Parent = GetGroupByCode("utilities");
            groupElement92.UIElement = new UIElementInfo()
            {
                Label = "52 - Нижегородская область",
                Image = "subject52.png"
            };
            groupElement92.GroupCode = "subject52";
            GroupElement groupElement93 = new GroupElement();
            groupElement93.Parent = GetGroupByCode("utilities");
            groupElement93.UIElement = new UIElementInfo()
            {
                Label = "53 - Новгородская область",
                Image = "subject53.png"
            };
            groupElement93.GroupCode = "subject53";
            GroupElement groupElement94 = new GroupElement();
            groupElement94.Parent = GetGroupByCode("utilities");
            groupElement94.UIElement = new UIElementInfo()
            {
                Label = "54 - Новосибирская область",
                Image = "subject54.png"
            };
            groupElement94.GroupCode = "subject54";
            // Group 54 follows the same template; its label prefix "54", image "subject54.png" and
            // code "subject54" agree as with every other region group.
            GroupElement groupElement95 = new GroupElement();
            groupElement95.Parent = GetGroupByCode("utilities");
            groupElement95.UIElement = new UIElementInfo()
            {
                Label = "55 - Омская область",
                Image = "subject55.png"
            };
            groupElement95.GroupCode = "subject55";
            GroupElement groupElement96 = new GroupElement();
            groupElement96.Parent = GetGroupByCode("utilities");
            groupElement96.UIElement = new UIElementInfo()
            {
                Label = "56 - Оренбургская область",
                Image = "subject56.png"
            };
            groupElement96.GroupCode = "subject56";
            GroupElement groupElement97 = new GroupElement();
            groupElement97.Parent = GetGroupByCode("utilities");
            groupElement97.UIElement = new UIElementInfo()
            {
                Label = "57 - Орловская область",
                Image = "subject57.png"
            };
            groupElement97.GroupCode = "subject57";
            GroupElement groupElement98 = new GroupElement();
            groupElement98.Parent = GetGroupByCode("utilities");
            groupElement98.UIElement = new UIElementInfo()
            {
                Label = "58 - Пензенская область",
                Image = "subject58.png"
            };
            groupElement98.GroupCode = "subject58";
            GroupElement groupElement99 = new GroupElement();
            groupElement99.Parent = GetGroupByCode("utilities");
            groupElement99.UIElement = new UIElementInfo()
            {
                Label = "59 - Пермский край",
                Image = "subject59.png"
            };
            groupElement99.GroupCode = "subject59";
            GroupElement groupElement100 = new GroupElement();
            groupElement100.Parent = GetGroupByCode("utilities");
            groupElement100.UIElement = new UIElementInfo()
            {
                Label = "60 - Псковская область",
                Image = "subject60.png"
            };
            groupElement100.GroupCode = "subject60";
            GroupElement groupElement101 = new GroupElement();
            groupElement101.Parent = GetGroupByCode("utilities");
            groupElement101.UIElement = new UIElementInfo()
            {
                Label = "61 - Ростовская область",
                Image = "subject61.png"
            };
            groupElement101.GroupCode = "subject61";
            GroupElement groupElement102 = new GroupElement();
            groupElement102.Parent = GetGroupByCode("utilities");
            groupElement102.UIElement = new UIElementInfo()
            {
                Label = "62 - Рязанская область",
                Image = "subject62.png"
            };
            groupElement102.GroupCode = "subject62";
            GroupElement groupElement103 = new GroupElement();
            groupElement103.Parent = GetGroupByCode("utilities");
            groupElement103.UIElement = new UIElementInfo()
            {
                Label = "63 - Самарская область",
                Image = "subject63.png"
            };
            groupElement103.GroupCode = "subject63";
            GroupElement groupElement104 = new GroupElement();
            groupElement104.Parent = GetGroupByCode("utilities");
            groupElement104.UIElement = new UIElementInfo()
            {
                Label = "64 - Саратовская область",
                Image = "subject64.png"
            };
            groupElement104.GroupCode = "subject64";
            GroupElement groupElement105 = new GroupElement();
            groupElement105.Parent = GetGroupByCode("utilities");
            groupElement105.UIElement = new UIElementInfo()
            {
                Label = "65 - Сахалинская область",
                Image = "subject65.png"
            };
            groupElement105.GroupCode = "subject65";
            GroupElement groupElement106 = new GroupElement();
            groupElement106.Parent = GetGroupByCode("utilities");
            groupElement106.UIElement = new UIElementInfo()
            {
                Label = "66 - Свердловская область",
                Image = "subject66.png"
            };
            groupElement106.GroupCode = "subject66";
            GroupElement groupElement107 = new GroupElement();
            groupElement107.Parent = GetGroupByCode("utilities");
            groupElement107.UIElement = new UIElementInfo()
            {
                Label = "67 - Смоленская область",
                Image = "subject67.png"
            };
            groupElement107.GroupCode = "subject67";
            GroupElement groupElement108 = new GroupElement();
            groupElement108.Parent = GetGroupByCode("utilities");
            groupElement108.UIElement = new UIElementInfo()
            {
                Label = "68 - Тамбовская область",
                Image = "subject68.png"
            };
            groupElement108.GroupCode = "subject68";
            GroupElement groupElement109 = new GroupElement();
            groupElement109.Parent = GetGroupByCode("utilities");
            groupElement109.UIElement = new UIElementInfo()
            {
                Label = "69 - Тверская область",
                Image = "subject69.png"
            };
            groupElement109.GroupCode = "subject69";
            GroupElement groupElement110 = new GroupElement();
            groupElement110.Parent = GetGroupByCode("utilities");
            groupElement110.UIElement = new UIElementInfo()
            {
                Label = "70 - Томская область",
                Image = "subject70.png"
            };
            groupElement110.GroupCode = "subject70";
            GroupElement groupElement111 = new GroupElement();
            groupElement111.Parent = GetGroupByCode("utilities");
            groupElement111.UIElement = new UIElementInfo()
            {
                Label = "71 - Тульская область",
                Image = "subject71.png"
            };
            groupElement111.GroupCode = "subject71";
            GroupElement groupElement112 = new GroupElement();
            groupElement112.Parent = GetGroupByCode("utilities");
            groupElement112.UIElement = new UIElementInfo()
            {
                Label = "72 - Тюменская область",
                Image = "subject72.png"
            };
            groupElement112.GroupCode = "subject72";
            GroupElement groupElement113 = new GroupElement();
            groupElement113.Parent = GetGroupByCode("utilities");
            groupElement113.UIElement = new UIElementInfo()
            {
                Label = "73 - Ульяновская область",
                Image = "subject73.png"
            };
            groupElement113.GroupCode = "subject73";
            GroupElement groupElement114 = new GroupElement();
            groupElement114.Parent = GetGroupByCode("utilities");
            groupElement114.UIElement = new UIElementInfo()
            {
                Label = "74 - Челябинская область",
                Image = "subject74.png"
            };
            groupElement114.GroupCode = "subject74";
            GroupElement groupElement115 = new GroupElement();
            groupElement115.Parent = GetGroupByCode("utilities");
            groupElement115.UIElement = new UIElementInfo()
            {
                Label = "75 - Забайкальский край",
                Image = "subject75.png"
            };
            groupElement115.GroupCode = "subject75";
            GroupElement groupElement116 = new GroupElement();
            groupElement116.Parent = GetGroupByCode("utilities");
            groupElement116.UIElement = new UIElementInfo()
            {
                Label = "76 - Ярославская область",
                Image = "subject76.png"
            };
            groupElement116.GroupCode = "subject76";
            // From here the prefixes step through 79, 83, 86, 87, 89, 91 and 92, and each still
            // has matching label prefix, image name and code.
            GroupElement groupElement117 = new GroupElement();
            groupElement117.Parent = GetGroupByCode("utilities");
            groupElement117.UIElement = new UIElementInfo()
            {
                Label = "79 - Еврейская автономная область",
                Image = "subject79.png"
            };
            groupElement117.GroupCode = "subject79";
            GroupElement groupElement118 = new GroupElement();
            groupElement118.Parent = GetGroupByCode("utilities");
            groupElement118.UIElement = new UIElementInfo()
            {
                Label = "83 - Ненецкий автономный округ",
                Image = "subject83.png"
            };
            groupElement118.GroupCode = "subject83";
            GroupElement groupElement119 = new GroupElement();
            groupElement119.Parent = GetGroupByCode("utilities");
            groupElement119.UIElement = new UIElementInfo()
            {
                Label = "86 - Ханты-Мансийский автономный округ - Югра",
                Image = "subject86.png"
            };
            groupElement119.GroupCode = "subject86";
            GroupElement groupElement120 = new GroupElement();
            groupElement120.Parent = GetGroupByCode("utilities");
            groupElement120.UIElement = new UIElementInfo()
            {
                Label = "87 - Чукотский автономный округ",
                Image = "subject87.png"
            };
            groupElement120.GroupCode = "subject87";
            GroupElement groupElement121 = new GroupElement();
            groupElement121.Parent = GetGroupByCode("utilities");
            groupElement121.UIElement = new UIElementInfo()
            {
                Label = "89 - Ямало-Ненецкий автономный округ",
                Image = "subject89.png"
            };
            groupElement121.GroupCode = "subject89";
            GroupElement groupElement122 = new GroupElement();
            groupElement122.Parent = GetGroupByCode("utilities");
            groupElement122.UIElement = new UIElementInfo()
            {
                Label = "91 - Республика Крым",
                Image = "subject91.png"
            };
            groupElement122.GroupCode = "subject91";
            // Last region group built. Its label begins with "г." where the others end in a region
            // kind, but that affects only the displayed text, not the code "subject92".
            GroupElement groupElement123 = new GroupElement();
            groupElement123.Parent = GetGroupByCode("utilities");
            groupElement123.UIElement = new UIElementInfo()
            {
                Label = "92 - г.Севастополь",
                Image = "subject92.png"
            };
            groupElement123.GroupCode = "subject92";
            // Provider elements follow one template. Construct the element, set Parent through
            // GetGroupByCode, attach a UIElementInfo, and create a Provider with only ProviderId
            // set. Then fill a new List<IField>, assign it to Fields, optionally set Regions,
            // Validation or Notes, and finally store the Provider on the element. Unlike groups,
            // elements get no code; they are told apart by ProviderId. This element belongs to
            // group 01.
            ProviderElement providerElement154 = new ProviderElement();
            // The parent is looked up by code rather than taken from groupElement43, which was
            // built above with the code "subject01". The element therefore relies on
            // GetGroupByCode resolving that string to a group.
            providerElement154.Parent = GetGroupByCode("subject01");
            providerElement154.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Республика Адыгея",
                Image = "mrgasadigei.png"
            };
            
            // ProviderId is the only property set in the initializer; everything else is attached
            // afterwards. Ids in this method are strings, and no two providers built here share
            // one. Several ids are digits followed by one or two letters (750u, 750mm, 750ad), so
            // code handling them cannot parse them as numbers.
            Provider provider134 = new Provider()
            {
                ProviderId = "750u"
            };
            // Fields keep the order in which they are added, because List<T>.Add appends: the
            // account field is at index 0 and the meter field at index 1. Any reader that takes
            // fields by position depends on this order.
            List<IField> fields134 = new List<IField>();
            // Account number. The pattern ^\d{1,12}$, written with doubled backslashes in the C#
            // literal, accepts one to twelve digits and nothing else. "4500123" (7 digits)
            // matches. "1234567890123" (13 digits) and "45-00" fail, and so does an empty string,
            // because at least one digit is required. IsRequare is not set, so this field keeps
            // the TextField default.
            fields134.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            // Meter reading. ^\d{1,6}$ accepts 1 to 6 digits, so "000123" and "999999" pass while
            // "1000000" (7 digits) fails. IsRequare is set to false here, unlike the account field
            // above, so of this pair only this field is marked as not required.
            fields134.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            // The list is attached as built; nothing in this method adds to it after this
            // assignment.
            provider134.Fields = fields134;
            
            // Regions holds one number equal to the numeric part of the parent code, with any
            // leading zero dropped: the parent "subject01" gives {1}. Every Regions array in this
            // method follows this rule; for example, subject40 gives {40} and subject77 gives
            // {77}.
            provider134.Regions = new int[]{1};
            
            // The Provider is stored on the element only after its Fields and Regions are filled
            // in. In this method each element's Provider is assigned exactly once.
            providerElement154.Provider = provider134;
            
            // Appends to group 01's Childs whatever GetProviderById returns for "addprv". This is
            // the only way the method touches a Childs list: the other elements are linked through
            // their Parent property, while this entry is added directly and its Parent is not set
            // here. The same call is made for groups 12, 23, 26, 33, 34, 35, 40, 52, 56, 62, 65,
            // 68, 69, 71, 72 and 77, each time after that group's own providers are built.
            GetGroupByCode("subject01").Childs.Add(GetProviderById("addprv"));
            // Element for group 10, provider 1023. Ids 1021 through 1030 in this method share a
            // shorter template: one field keyed "number" with header "Номер", no Name, no Regions
            // and no notes.
            ProviderElement providerElement178 = new ProviderElement();
            providerElement178.Parent = GetGroupByCode("subject10");
            providerElement178.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Карелия",
                Image = "tnskarelia2.png"
            };
            
            Provider provider156 = new Provider()
            {
                ProviderId = "1023"
            };
            List<IField> fields156 = new List<IField>();
            // ^\d{9,13}$ accepts 9 to 13 digits: "123456789" (9) passes, while "12345678" (8) and
            // "12345678901234" (14) fail. The initializer ends with a comma after Header, which C#
            // allows.
            fields156.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{9,13}$",
                Key = "number",
                Header = "Номер",
            });
            
            // As with the other single-field providers, no Regions assignment follows, so the
            // Provider keeps whatever Regions value it was created with.
            provider156.Fields = fields156;
            
            providerElement178.Provider = provider156;
            // First of group 12's two providers, id 1025, built from the single-field template.
            ProviderElement providerElement179 = new ProviderElement();
            providerElement179.Parent = GetGroupByCode("subject12");
            providerElement179.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Марий Эл",
                Image = "tnsmary2.png"
            };
            
            Provider provider157 = new Provider()
            {
                ProviderId = "1025"
            };
            List<IField> fields157 = new List<IField>();
            // ^\d{12}$ requires exactly twelve digits: "000000000001" passes, but "12345678901"
            // (11 digits) fails. Ids 1024, 1026, 1027 and 1030 use the same exact-twelve pattern.
            fields157.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider157.Fields = fields157;
            
            providerElement179.Provider = provider157;
            // Second element of group 12, provider 750x, built from the same two-field template as
            // 750u. Only the id, label, image, parent code and Regions value differ, and those are
            // the edits needed to add another provider of this kind.
            ProviderElement providerElement180 = new ProviderElement();
            providerElement180.Parent = GetGroupByCode("subject12");
            providerElement180.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Республика Марий",
                Image = "mrgasmariel.png"
            };
            
            Provider provider158 = new Provider()
            {
                ProviderId = "750x"
            };
            List<IField> fields158 = new List<IField>();
            // Same account pattern as 750u: "1" is the shortest accepted value and "999999999999"
            // the longest.
            fields158.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields158.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider158.Fields = fields158;
            
            // {12} is taken straight from "subject12", because there is no leading zero to drop.
            provider158.Regions = new int[]{12};
            
            providerElement180.Provider = provider158;
            
            // Appended after both of group 12's providers, so in this method the "addprv" entry is
            // the last thing attached to this group.
            GetGroupByCode("subject12").Childs.Add(GetProviderById("addprv"));
            // Group 23's first element, provider 1024, which uses the exact-twelve-digit single
            // field.
            ProviderElement providerElement188 = new ProviderElement();
            providerElement188.Parent = GetGroupByCode("subject23");
            providerElement188.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Кубань",
                Image = "tnskuban2.png"
            };
            
            Provider provider164 = new Provider()
            {
                ProviderId = "1024"
            };
            List<IField> fields164 = new List<IField>();
            fields164.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider164.Fields = fields164;
            
            providerElement188.Provider = provider164;
            // Group 23's second element, provider 777, which asks for three values. Its keys are
            // "account", "notice" and "counter", not the "acc" and "count" pair of the 750-series
            // template, so code that matches fields by key must handle the two templates
            // separately.
            ProviderElement providerElement189 = new ProviderElement();
            providerElement189.Parent = GetGroupByCode("subject23");
            providerElement189.UIElement = new UIElementInfo()
            {
                Label = "Кубаньэнергосбыт",
                Image = "kubanes.png"
            };
            
            Provider provider165 = new Provider()
            {
                ProviderId = "777"
            };
            List<IField> fields165 = new List<IField>();
            // ^\d{1,20}$ allows up to twenty digits, so "12345678901234567890" passes. A
            // twenty-digit value exceeds the 19-digit range of a long (largest
            // 9223372036854775807), which matters to any code that converts it to a number.
            fields165.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,20}$",
                Key = "account",
                Header = "Номер лицевого счета",
                Name = "Номер лицевого счета"
            });
            // The notice number uses the same 1–20 digit pattern as the account field, and both
            // leave IsRequare unset; only the counter below sets it to false. Here Header and Name
            // are the same string.
            fields165.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,20}$",
                Key = "notice",
                Header = "Номер счета-извещения",
                Name = "Номер счета-извещения"
            });
            // Key "counter", 1 to 6 digits: "12" and "123456" pass, "1234567" fails. Both the key
            // and the Name differ from the 750-series meter field, even though the pattern is the
            // same.
            fields165.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            
            provider165.Fields = fields165;
            
            provider165.Regions = new int[]{23};
            
            providerElement189.Provider = provider165;
            // Third element of group 23, provider 750s, with the "acc" and "count" fields of the
            // 750-series template.
            ProviderElement providerElement190 = new ProviderElement();
            providerElement190.Parent = GetGroupByCode("subject23");
            providerElement190.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Краснодарский край",
                Image = "mrgaskrasnodar.png"
            };
            
            Provider provider166 = new Provider()
            {
                ProviderId = "750s"
            };
            List<IField> fields166 = new List<IField>();
            fields166.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields166.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider166.Fields = fields166;
            
            providerElement190.Provider = provider166;
            
            // Group 23's append comes after all three of its providers: 1024, 777 and 750s.
            GetGroupByCode("subject23").Childs.Add(GetProviderById("addprv"));
            // Group 26's only provider here, 750h, followed by its Regions line and the "addprv"
            // append.
            ProviderElement providerElement193 = new ProviderElement();
            providerElement193.Parent = GetGroupByCode("subject26");
            providerElement193.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Ставропольский край",
                Image = "mrgasstavropol.png"
            };
            
            Provider provider169 = new Provider()
            {
                ProviderId = "750h"
            };
            List<IField> fields169 = new List<IField>();
            fields169.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields169.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider169.Fields = fields169;
            
            // {26} for parent "subject26".
            provider169.Regions = new int[]{26};
            
            providerElement193.Provider = provider169;
            
            GetGroupByCode("subject26").Childs.Add(GetProviderById("addprv"));
            // Group 33's provider 750i; same two fields, with Regions {33}.
            ProviderElement providerElement195 = new ProviderElement();
            providerElement195.Parent = GetGroupByCode("subject33");
            providerElement195.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Владимирская область",
                Image = "mrgasvladimir.png"
            };
            
            Provider provider171 = new Provider()
            {
                ProviderId = "750i"
            };
            List<IField> fields171 = new List<IField>();
            fields171.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields171.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider171.Fields = fields171;
            
            provider171.Regions = new int[]{33};
            
            providerElement195.Provider = provider171;
            
            GetGroupByCode("subject33").Childs.Add(GetProviderById("addprv"));
            // Group 34's provider 750f; same template, with Regions {34}.
            ProviderElement providerElement196 = new ProviderElement();
            providerElement196.Parent = GetGroupByCode("subject34");
            providerElement196.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Волгоградская область",
                Image = "mrgasvolgograd.png"
            };
            
            Provider provider172 = new Provider()
            {
                ProviderId = "750f"
            };
            List<IField> fields172 = new List<IField>();
            fields172.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields172.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider172.Fields = fields172;
            
            provider172.Regions = new int[]{34};
            
            providerElement196.Provider = provider172;
            
            GetGroupByCode("subject34").Childs.Add(GetProviderById("addprv"));
            // Group 35's provider. Its id has a two-letter suffix, "750mm", so ids in this family
            // vary in length; string comparison handles that, parsing to a number would not.
            ProviderElement providerElement197 = new ProviderElement();
            providerElement197.Parent = GetGroupByCode("subject35");
            providerElement197.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Вологодская область",
                Image = "mrgasvologda.png"
            };
            
            Provider provider173 = new Provider()
            {
                ProviderId = "750mm"
            };
            List<IField> fields173 = new List<IField>();
            fields173.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields173.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider173.Fields = fields173;
            
            provider173.Regions = new int[]{35};
            
            providerElement197.Provider = provider173;
            
            GetGroupByCode("subject35").Childs.Add(GetProviderById("addprv"));
            // Group 36's single provider 1022, whose field takes 6 to 12 digits.
            ProviderElement providerElement198 = new ProviderElement();
            providerElement198.Parent = GetGroupByCode("subject36");
            providerElement198.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Воронеж",
                Image = "tnsvoronej2.png"
            };
            
            Provider provider174 = new Provider()
            {
                ProviderId = "1022"
            };
            List<IField> fields174 = new List<IField>();
            // ^\d{6,12}$: "123456" (6) passes, "12345" (5) fails, and "123456789012" (12) is the
            // longest accepted value. Id 1021 uses the same range.
            fields174.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{6,12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider174.Fields = fields174;
            
            providerElement198.Provider = provider174;
            // Group 40's first provider, id 700, with a single field and Regions {40}.
            ProviderElement providerElement199 = new ProviderElement();
            providerElement199.Parent = GetGroupByCode("subject40");
            providerElement199.UIElement = new UIElementInfo()
            {
                Label = "ЕИРЦ №1",
                Image = "eirc.png"
            };
            
            Provider provider175 = new Provider()
            {
                ProviderId = "700"
            };
            List<IField> fields175 = new List<IField>();
            // This field sets no Key and no Name, only Header and Footer. ^\d{7}$ matches exactly
            // seven digits, as the footer states: "1234567" passes, and "123-4567" fails because
            // the hyphen is not a digit, which is the case the footer warns about.
            fields175.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{7}$",
                Header = "Введите номер лицевого счета",
                Footer = "Номер счета состоит из 7 цифр без дефиса"
            });
            
            provider175.Fields = fields175;
            
            provider175.Regions = new int[]{40};
            
            providerElement199.Provider = provider175;
            // Group 40's second provider, 750a. Both providers here set Regions to {40}, and the
            // "addprv" append follows this one.
            ProviderElement providerElement200 = new ProviderElement();
            providerElement200.Parent = GetGroupByCode("subject40");
            providerElement200.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Калужская область",
                Image = "mrgaskaluga.png"
            };
            
            Provider provider176 = new Provider()
            {
                ProviderId = "750a"
            };
            List<IField> fields176 = new List<IField>();
            fields176.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields176.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider176.Fields = fields176;
            
            provider176.Regions = new int[]{40};
            
            providerElement200.Provider = provider176;
            
            GetGroupByCode("subject40").Childs.Add(GetProviderById("addprv"));
            // Group 52's first provider, 1026, with the exact-twelve-digit field.
            ProviderElement providerElement206 = new ProviderElement();
            providerElement206.Parent = GetGroupByCode("subject52");
            providerElement206.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Н.Новгород",
                Image = "tnsnnovgorod2.png"
            };
            
            Provider provider182 = new Provider()
            {
                ProviderId = "1026"
            };
            List<IField> fields182 = new List<IField>();
            fields182.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider182.Fields = fields182;
            
            providerElement206.Provider = provider182;
            // Group 52's second provider, 787, with one field and Regions {52}.
            ProviderElement providerElement207 = new ProviderElement();
            providerElement207.Parent = GetGroupByCode("subject52");
            providerElement207.UIElement = new UIElementInfo()
            {
                Label = "Нижегородская Сбытовая Компания",
                Image = "nizsk.png"
            };
            
            Provider provider183 = new Provider()
            {
                ProviderId = "787"
            };
            List<IField> fields183 = new List<IField>();
            // ^\d{7,10}$ accepts 7 to 10 digits: "1234567" passes, while "123456" (6) and
            // "12345678901" (11) fail. No Key is set, and the blank line left in the initializer
            // after the trailing comma has no effect.
            fields183.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{7,10}$",
                Header = "Введите номер лицевого счета",
                
            });
            
            provider183.Fields = fields183;
            
            provider183.Regions = new int[]{52};
            
            providerElement207.Provider = provider183;
            
            GetGroupByCode("subject52").Childs.Add(GetProviderById("addprv"));
            // Group 53's only provider, 1021, with a 6 to 12 digit field.
            ProviderElement providerElement208 = new ProviderElement();
            providerElement208.Parent = GetGroupByCode("subject53");
            providerElement208.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Великий Новгород",
                Image = "tnsvnovgorod2.png"
            };
            
            Provider provider184 = new Provider()
            {
                ProviderId = "1021"
            };
            List<IField> fields184 = new List<IField>();
            fields184.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{6,12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider184.Fields = fields184;
            
            providerElement208.Provider = provider184;
            // Group 56's first provider, 750t. It is the only provider in this method that also
            // receives a Validation object, and one of two with Regular notes.
            ProviderElement providerElement212 = new ProviderElement();
            providerElement212.Parent = GetGroupByCode("subject56");
            providerElement212.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Оренбургская область",
                Image = "mrgasorenburg.png"
            };
            
            Provider provider188 = new Provider()
            {
                ProviderId = "750t"
            };
            List<IField> fields188 = new List<IField>();
            fields188.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields188.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider188.Fields = fields188;
            
            provider188.Regions = new int[]{56};

            // Validation is built by Validation.CreateOnline with the argument true. Of all the
            // providers in this method, only this one has its Validation property set.
            provider188.Validation = Validation.CreateOnline(true);

           
            // A new notes list is made for this provider alone; nothing else in the method refers
            // to it.
            List<ProviderNote> notes188 = new List<ProviderNote>();

            // Both notes are NoteType.Regular. The text of the first refers to online checking,
            // which matches the Validation set just above; what that check does is up to
            // Validation.
            notes188.Add(new ProviderNote()
            {
                NoteType = NoteType.Regular,
                NoteText = "Реквизиты будут проверены в режиме онлайн."
            });
            // Second Regular note. Its order in the list follows the order of the Add calls, so it
            // comes after the first note.
            notes188.Add(new ProviderNote()
            {
                NoteType = NoteType.Regular,
                NoteText = "Сдача будет зачислена на мобильный телефон."
            });
   
            // Notes is assigned after Fields, Regions and Validation, and before the Provider is
            // stored on the element.
            provider188.Notes = notes188;
            
            providerElement212.Provider = provider188;
            // Group 56's second provider, 758, with three fields: a ten-digit account, a two-digit
            // control number and an amount field.
            ProviderElement providerElement213 = new ProviderElement();
            providerElement213.Parent = GetGroupByCode("subject56");
            providerElement213.UIElement = new UIElementInfo()
            {
                Label = "ОренбургЭнергосбыт",
                Image = "orenburges.png"
            };
            
            Provider provider189 = new Provider()
            {
                ProviderId = "758"
            };
            List<IField> fields189 = new List<IField>();
            // ^\d{10}$ requires exactly ten digits, as the footer tells the user: "0123456789"
            // passes and "123456789" (9 digits) fails.
            fields189.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{10}$",
                Key = "account",
                Header = "Номер лицевого счета",
                Name = "Номер счета",
                Footer = "Номер счета состоит из 10 цифр"
            });
            // ^\d{2}$ accepts exactly two digits, so a leading zero must be typed: "07" passes and
            // "7" fails. Key "cs".
            fields189.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{2}$",
                Key = "cs",
                Header = "Контрольное число (2 цифры перед л/с)",
                Name = "Контрольное число"
            });
            // Unlike the other fields, ^.{1,7}$ does not restrict input to digits: any 1 to 7
            // characters other than a newline pass. "0.00" (4 characters) matches, as the header
            // example suggests, but so does "abc"; "1234.567" (8 characters) fails.
            fields189.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^.{1,7}$",
                Key = "peni",
                Header = "Сумма пени (например 0.00)",
                Name = "Сумма пени"
            });
            
            provider189.Fields = fields189;
            
            provider189.Regions = new int[]{56};
            
            providerElement213.Provider = provider189;
            // Group 56's third provider, 776. Like 758 it has a ten-digit account and an amount
            // field, and it adds two reading fields.
            ProviderElement providerElement214 = new ProviderElement();
            providerElement214.Parent = GetGroupByCode("subject56");
            providerElement214.UIElement = new UIElementInfo()
            {
                Label = "ОренбургСельЭнергосбыт",
                Image = "orenburgses.png"
            };
            
            Provider provider190 = new Provider()
            {
                ProviderId = "776"
            };
            List<IField> fields190 = new List<IField>();
            fields190.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{10}$",
                Key = "account",
                Header = "Номер лицевого счета",
                Name = "Номер счета",
                Footer = "Номер счета состоит из 10 цифр"
            });
            // Same free-text amount pattern as in provider 758, but here it comes second, before
            // the readings, instead of after a control number.
            fields190.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^.{1,7}$",
                Key = "peni",
                Header = "Сумма пени (например 0.00)",
                Name = "Сумма пени"
            });
            // Day reading, key "counter1": ^\d{1,10}$ accepts 1 to 10 digits, so "0" and
            // "9999999999" pass. IsRequare is left unset for both readings, unlike the optional
            // meter fields of the 750-series template.
            fields190.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,10}$",
                Key = "counter1",
                Header = "Показания счетчика (день)",
                Name = "Счетчик (день)"
            });
            // Night reading, key "counter2", with the same 1 to 10 digit pattern. The keys differ
            // only by their trailing digit.
            fields190.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,10}$",
                Key = "counter2",
                Header = "Показания счетчика (ночь)",
                Name = "Счетчик (ночь)"
            });
            
            provider190.Fields = fields190;
            
            provider190.Regions = new int[]{56};
            
            providerElement214.Provider = provider190;
            
            // Group 56's append comes after all three of its providers: 750t, 758 and 776.
            GetGroupByCode("subject56").Childs.Add(GetProviderById("addprv"));
            // Group 58's only provider, 1027, with the exact-twelve-digit field.
            ProviderElement providerElement215 = new ProviderElement();
            providerElement215.Parent = GetGroupByCode("subject58");
            providerElement215.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Пенза",
                Image = "tnspenza2.png"
            };
            
            Provider provider191 = new Provider()
            {
                ProviderId = "1027"
            };
            List<IField> fields191 = new List<IField>();
            fields191.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider191.Fields = fields191;
            
            providerElement215.Provider = provider191;
            // Group 61's only provider, 1028.
            ProviderElement providerElement221 = new ProviderElement();
            providerElement221.Parent = GetGroupByCode("subject61");
            providerElement221.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Ростов-на-Дону",
                Image = "tnsrostovnd2.png"
            };
            
            Provider provider197 = new Provider()
            {
                ProviderId = "1028"
            };
            List<IField> fields197 = new List<IField>();
            // ^\d{11,12}$ accepts 11 or 12 digits: "12345678901" passes, while "1234567890" (10
            // digits) fails. Id 1029 uses the same range.
            fields197.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{11,12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider197.Fields = fields197;
            
            providerElement221.Provider = provider197;
            // Group 62's provider 750g, from the two-field template, with Regions {62}.
            ProviderElement providerElement222 = new ProviderElement();
            providerElement222.Parent = GetGroupByCode("subject62");
            providerElement222.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Рязанская область",
                Image = "mrgasryazan.png"
            };
            
            Provider provider198 = new Provider()
            {
                ProviderId = "750g"
            };
            List<IField> fields198 = new List<IField>();
            fields198.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields198.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider198.Fields = fields198;
            
            provider198.Regions = new int[]{62};
            
            providerElement222.Provider = provider198;
            
            GetGroupByCode("subject62").Childs.Add(GetProviderById("addprv"));
            // Group 65's first provider, 754, with one field and Regions {65}.
            ProviderElement providerElement225 = new ProviderElement();
            providerElement225.Parent = GetGroupByCode("subject65");
            providerElement225.UIElement = new UIElementInfo()
            {
                Label = "СахалинЭнерго",
                Image = "sahenergo.png"
            };
            
            Provider provider201 = new Provider()
            {
                ProviderId = "754"
            };
            List<IField> fields201 = new List<IField>();
            // ^\d{9}$ matches exactly nine digits, which the header text also states; "123456789"
            // passes and "12345678" fails. No Key is set on this field.
            fields201.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{9}$",
                Header = "Введите номер счета (9 цифр)"
            });
            
            provider201.Fields = fields201;
            
            provider201.Regions = new int[]{65};
            
            providerElement225.Provider = provider201;
            // Group 65's second provider, id "750ad", from the two-field template, followed by the
            // "addprv" append.
            ProviderElement providerElement226 = new ProviderElement();
            providerElement226.Parent = GetGroupByCode("subject65");
            providerElement226.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Сахалинская область",
                Image = "mrgassakhalin.png"
            };
            
            Provider provider202 = new Provider()
            {
                ProviderId = "750ad"
            };
            List<IField> fields202 = new List<IField>();
            fields202.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields202.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider202.Fields = fields202;
            
            provider202.Regions = new int[]{65};
            
            providerElement226.Provider = provider202;
            
            GetGroupByCode("subject65").Childs.Add(GetProviderById("addprv"));
            // Group 68's provider "750ss", with Regions {68}.
            ProviderElement providerElement228 = new ProviderElement();
            providerElement228.Parent = GetGroupByCode("subject68");
            providerElement228.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Тамбовская область",
                Image = "mrgastambov.png"
            };
            
            Provider provider204 = new Provider()
            {
                ProviderId = "750ss"
            };
            List<IField> fields204 = new List<IField>();
            fields204.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields204.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider204.Fields = fields204;
            
            provider204.Regions = new int[]{68};
            
            providerElement228.Provider = provider204;
            
            GetGroupByCode("subject68").Childs.Add(GetProviderById("addprv"));
            // Group 69's provider "750kk", with Regions {69}.
            ProviderElement providerElement229 = new ProviderElement();
            providerElement229.Parent = GetGroupByCode("subject69");
            providerElement229.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Тверская область",
                Image = "mrgastveri.png"
            };
            
            Provider provider205 = new Provider()
            {
                ProviderId = "750kk"
            };
            List<IField> fields205 = new List<IField>();
            fields205.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields205.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider205.Fields = fields205;
            
            provider205.Regions = new int[]{69};
            
            providerElement229.Provider = provider205;
            
            GetGroupByCode("subject69").Childs.Add(GetProviderById("addprv"));
            // Group 71's first provider, 1029, with an 11 to 12 digit field.
            ProviderElement providerElement233 = new ProviderElement();
            providerElement233.Parent = GetGroupByCode("subject71");
            providerElement233.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Тула",
                Image = "tnstula2.png"
            };
            
            Provider provider209 = new Provider()
            {
                ProviderId = "1029"
            };
            List<IField> fields209 = new List<IField>();
            fields209.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{11,12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider209.Fields = fields209;
            
            providerElement233.Provider = provider209;
            // Group 71's second provider, "750qq"; the "addprv" append follows it.
            ProviderElement providerElement234 = new ProviderElement();
            providerElement234.Parent = GetGroupByCode("subject71");
            providerElement234.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Тульская область",
                Image = "mrgastula.png"
            };
            
            Provider provider210 = new Provider()
            {
                ProviderId = "750qq"
            };
            List<IField> fields210 = new List<IField>();
            fields210.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields210.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider210.Fields = fields210;
            
            provider210.Regions = new int[]{71};
            
            providerElement234.Provider = provider210;
            
            GetGroupByCode("subject71").Childs.Add(GetProviderById("addprv"));
            // Group 72's provider 750c, the last 750-series entry before group 77's block.
            ProviderElement providerElement237 = new ProviderElement();
            providerElement237.Parent = GetGroupByCode("subject72");
            providerElement237.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Тюменская область",
                Image = "mrgastumen.png"
            };
            
            Provider provider213 = new Provider()
            {
                ProviderId = "750c"
            };
            List<IField> fields213 = new List<IField>();
            fields213.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields213.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider213.Fields = fields213;
            
            provider213.Regions = new int[]{72};
            
            providerElement237.Provider = provider213;
            
            GetGroupByCode("subject72").Childs.Add(GetProviderById("addprv"));
            // Group 76's only provider, 1030, with the exact-twelve-digit field.
            ProviderElement providerElement259 = new ProviderElement();
            providerElement259.Parent = GetGroupByCode("subject76");
            providerElement259.UIElement = new UIElementInfo()
            {
                Label = "ТНС энерго Ярославль",
                Image = "tnsjar2.png"
            };
            
            Provider provider235 = new Provider()
            {
                ProviderId = "1030"
            };
            List<IField> fields235 = new List<IField>();
            fields235.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "number",
                Header = "Номер",
            });
            
            provider235.Fields = fields235;
            
            providerElement259.Provider = provider235;
            // First of group 77's direct providers, 703, with one field and Regions {77}.
            ProviderElement providerElement260 = new ProviderElement();
            providerElement260.Parent = GetGroupByCode("subject77");
            providerElement260.UIElement = new UIElementInfo()
            {
                Label = "Коммунальные платежи Москва",
                Image = "moscowzkh.png"
            };
            
            Provider provider236 = new Provider()
            {
                ProviderId = "703"
            };
            List<IField> fields236 = new List<IField>();
            // ^\d{10}$ requires exactly ten digits, as the header says: "0123456789" passes. No
            // Key or Name is set.
            fields236.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{10}$",
                Header = "Введите код абонента (10 цифр)"
            });
            
            provider236.Fields = fields236;
            
            provider236.Regions = new int[]{77};
            
            providerElement260.Provider = provider236;
            // The only group in this method that is not a region group. Its parent is group 77
            // rather than "utilities", so it adds a second level between group 77 and the thirteen
            // provider elements that follow.
            GroupElement groupElement152 = new GroupElement();
            groupElement152.Parent = GetGroupByCode("subject77");
            groupElement152.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз",
                Image = "mosoblgaz.png"
            };
            // The thirteen elements below (ids 719a to 719m) look this group up by this code
            // string, so the two must match.
            groupElement152.GroupCode = "mosoblgas";
            // First of the thirteen nested-group providers. Each one is built identically: six
            // fields in the same order and one Warning note, with no Regions set. Only the id
            // letter, the label and the image change between them.
            ProviderElement providerElement263 = new ProviderElement();
            providerElement263.Parent = GetGroupByCode("mosoblgas");
            providerElement263.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Балашиха",
                Image = "mosoblgasbalashiha.png"
            };
            
            Provider provider239 = new Provider()
            {
                ProviderId = "719a"
            };
            List<IField> fields239 = new List<IField>();
            // Key "phonenumber" on a field whose header asks for the payer's account number.
            // ^\d{12}$ requires exactly twelve digits, so "123456789012" passes and "12345678901"
            // fails.
            fields239.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            // An EnumField rather than a TextField: the user picks one of the Values entries. The
            // dictionary maps the keys "1", "2" and "3" to their displayed texts. The collection
            // initializer calls Add, so a repeated key would throw ArgumentException when this
            // line runs.
            fields239.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            // Meter reading, 1 to 6 digits, with IsRequare false: "42" passes and "1234567" fails.
            fields239.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            // Day of the reading: ^\d{1,2}$ accepts one or two digits, so "5" and "31" pass while
            // "100" fails. The pattern alone also accepts "0" and "99"; no validator narrows the
            // range here.
            fields239.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            // Month of the reading, one or two digits, as in the footer example of "6" for June.
            // "06" also passes, and so do "0" and "13", because no range validator is attached.
            fields239.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            // Year of the reading: ^\d{4}$ needs exactly four digits, so "1234" passes and "16"
            // fails. All four of the counter, day, month and year fields set IsRequare to false.
            fields239.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider239.Fields = fields239;
            
            // The Warning note asks for the reading and its date together when a meter exists. The
            // four fields are all marked not required, and nothing in this method ties them
            // together, so that pairing is stated only in this text.
            List<ProviderNote> notes239 = new List<ProviderNote>();
            notes239.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            // Notes is set after Fields, so each nested-group provider has two separate lists: six
            // fields and one note.
            provider239.Notes = notes239;
            
            providerElement263.Provider = provider239;
            // Provider 719b. Its fields and note repeat 719a's exactly, and its ids, like the
            // others, run 719a to 719m in creation order.
            ProviderElement providerElement264 = new ProviderElement();
            providerElement264.Parent = GetGroupByCode("mosoblgas");
            providerElement264.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Дмитров",
                Image = "mosoblgasdmitrov.png"
            };
            
            Provider provider240 = new Provider()
            {
                ProviderId = "719b"
            };
            List<IField> fields240 = new List<IField>();
            fields240.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            // Same three enum keys as 719a. A fresh Dictionary is built for each provider here, so
            // a change to one provider's entries would have to be repeated in all thirteen blocks.
            fields240.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields240.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields240.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields240.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields240.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider240.Fields = fields240;
            
            List<ProviderNote> notes240 = new List<ProviderNote>();
            notes240.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider240.Notes = notes240;
            
            providerElement264.Provider = provider240;
            // Provider 719c. The day field here behaves as in 719a: "9" and "09" both pass, "123"
            // fails.
            ProviderElement providerElement265 = new ProviderElement();
            providerElement265.Parent = GetGroupByCode("mosoblgas");
            providerElement265.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Клин",
                Image = "mosoblgasklin.png"
            };
            
            Provider provider241 = new Provider()
            {
                ProviderId = "719c"
            };
            List<IField> fields241 = new List<IField>();
            fields241.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields241.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields241.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields241.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields241.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields241.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider241.Fields = fields241;
            
            List<ProviderNote> notes241 = new List<ProviderNote>();
            notes241.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider241.Notes = notes241;
            
            providerElement265.Provider = provider241;
            // Provider 719d. The month field accepts "12" and also "00", since only the
            // one-to-two-digit shape is checked.
            ProviderElement providerElement266 = new ProviderElement();
            providerElement266.Parent = GetGroupByCode("mosoblgas");
            providerElement266.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Коломна",
                Image = "mosoblgaskolomna.png"
            };
            
            Provider provider242 = new Provider()
            {
                ProviderId = "719d"
            };
            List<IField> fields242 = new List<IField>();
            fields242.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields242.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields242.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields242.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields242.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields242.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider242.Fields = fields242;
            
            List<ProviderNote> notes242 = new List<ProviderNote>();
            notes242.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider242.Notes = notes242;
            
            providerElement266.Provider = provider242;
            // Provider 719e. The twelve-digit field rejects an eleven-digit "98765432101" and
            // accepts "987654321012".
            ProviderElement providerElement267 = new ProviderElement();
            providerElement267.Parent = GetGroupByCode("mosoblgas");
            providerElement267.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Красногорск",
                Image = "mosoblgaskrasnogorsk.png"
            };
            
            Provider provider243 = new Provider()
            {
                ProviderId = "719e"
            };
            List<IField> fields243 = new List<IField>();
            fields243.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields243.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields243.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields243.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields243.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields243.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider243.Fields = fields243;
            
            List<ProviderNote> notes243 = new List<ProviderNote>();
            notes243.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider243.Notes = notes243;
            
            providerElement267.Provider = provider243;
            // Provider 719f. The meter field's six-digit limit means "999999" is the largest
            // reading it accepts.
            ProviderElement providerElement268 = new ProviderElement();
            providerElement268.Parent = GetGroupByCode("mosoblgas");
            providerElement268.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Мытищи",
                Image = "mosoblgasmitishi.png"
            };
            
            Provider provider244 = new Provider()
            {
                ProviderId = "719f"
            };
            List<IField> fields244 = new List<IField>();
            fields244.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields244.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields244.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields244.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields244.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields244.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider244.Fields = fields244;
            
            List<ProviderNote> notes244 = new List<ProviderNote>();
            notes244.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider244.Notes = notes244;
            
            providerElement268.Provider = provider244;
            // Provider 719g, whose parent is again the nested group under 77 and not the region
            // group itself.
            ProviderElement providerElement269 = new ProviderElement();
            providerElement269.Parent = GetGroupByCode("mosoblgas");
            providerElement269.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Наро-Фоминск",
                Image = "mosoblgasnara.png"
            };
            
            Provider provider245 = new Provider()
            {
                ProviderId = "719g"
            };
            List<IField> fields245 = new List<IField>();
            fields245.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields245.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields245.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields245.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields245.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields245.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider245.Fields = fields245;
            
            List<ProviderNote> notes245 = new List<ProviderNote>();
            notes245.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider245.Notes = notes245;
            
            providerElement269.Provider = provider245;
            // Provider 719h. The enum offers "1", "2" and "3" here as well; a value outside those
            // keys is not one of its Values.
            ProviderElement providerElement270 = new ProviderElement();
            providerElement270.Parent = GetGroupByCode("mosoblgas");
            providerElement270.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Ногинск",
                Image = "mosoblgasnoginsk.png"
            };
            
            Provider provider246 = new Provider()
            {
                ProviderId = "719h"
            };
            List<IField> fields246 = new List<IField>();
            fields246.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields246.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields246.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields246.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields246.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields246.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider246.Fields = fields246;
            
            List<ProviderNote> notes246 = new List<ProviderNote>();
            notes246.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider246.Notes = notes246;
            
            providerElement270.Provider = provider246;
            // Provider 719i. As before, a separate List<ProviderNote> is built for this provider
            // with the same single Warning text.
            ProviderElement providerElement271 = new ProviderElement();
            providerElement271.Parent = GetGroupByCode("mosoblgas");
            providerElement271.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Одинцово",
                Image = "mosoblgasodincovo.png"
            };
            
            Provider provider247 = new Provider()
            {
                ProviderId = "719i"
            };
            List<IField> fields247 = new List<IField>();
            fields247.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields247.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields247.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields247.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields247.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields247.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider247.Fields = fields247;
            
            List<ProviderNote> notes247 = new List<ProviderNote>();
            notes247.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider247.Notes = notes247;
            
            providerElement271.Provider = provider247;
            // Provider 719j. Its year field rejects "123" and accepts "0001", since only the
            // four-digit shape is checked.
            ProviderElement providerElement272 = new ProviderElement();
            providerElement272.Parent = GetGroupByCode("mosoblgas");
            providerElement272.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Подольск",
                Image = "mosoblgaspodolsk.png"
            };
            
            Provider provider248 = new Provider()
            {
                ProviderId = "719j"
            };
            List<IField> fields248 = new List<IField>();
            fields248.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields248.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields248.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields248.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields248.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields248.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider248.Fields = fields248;
            
            List<ProviderNote> notes248 = new List<ProviderNote>();
            notes248.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider248.Notes = notes248;
            
            providerElement272.Provider = provider248;
            // Provider 719k, with the same six-field list.
            ProviderElement providerElement273 = new ProviderElement();
            providerElement273.Parent = GetGroupByCode("mosoblgas");
            providerElement273.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Раменское",
                Image = "mosoblgasramenskoe.png"
            };
            
            Provider provider249 = new Provider()
            {
                ProviderId = "719k"
            };
            List<IField> fields249 = new List<IField>();
            fields249.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields249.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields249.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields249.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields249.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields249.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider249.Fields = fields249;
            
            List<ProviderNote> notes249 = new List<ProviderNote>();
            notes249.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider249.Notes = notes249;
            
            providerElement273.Provider = provider249;
            // Provider 719l, the second to last in the nested group.
            ProviderElement providerElement274 = new ProviderElement();
            providerElement274.Parent = GetGroupByCode("mosoblgas");
            providerElement274.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Серпухов",
                Image = "mosoblgasserpuhov.png"
            };
            
            Provider provider250 = new Provider()
            {
                ProviderId = "719l"
            };
            List<IField> fields250 = new List<IField>();
            fields250.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields250.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields250.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields250.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields250.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields250.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider250.Fields = fields250;
            
            List<ProviderNote> notes250 = new List<ProviderNote>();
            notes250.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider250.Notes = notes250;
            
            providerElement274.Provider = provider250;
            // Provider 719m, the last element under the nested group. The statements after it go
            // back to attaching providers directly to group 77.
            ProviderElement providerElement275 = new ProviderElement();
            providerElement275.Parent = GetGroupByCode("mosoblgas");
            providerElement275.UIElement = new UIElementInfo()
            {
                Label = "Мособлгаз Ступино",
                Image = "mosoblgasstupino.png"
            };
            
            Provider provider251 = new Provider()
            {
                ProviderId = "719m"
            };
            List<IField> fields251 = new List<IField>();
            fields251.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{12}$",
                Key = "phonenumber",
                Header = "Лицевой номер плательщика",
                Name = "Лицевой номер"
            });
            fields251.Add(new EnumField()
            {
                Key = "typeaccount",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "За газ"},
                    {"2", "За техобслуживание"},
                    {"3", "Прочее"}
                }
            });
            fields251.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "counter",
                Header = "Показания счетчика",
                Name = "Показания счетчика",
                IsRequare = false
            });
            fields251.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "day",
                Header = "День снятия показаний (номер)",
                Name = "День",
                IsRequare = false
            });
            fields251.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,2}$",
                Key = "month",
                Header = "Месяц снятия показаний (номер)",
                Name = "Месяц",
                Footer = "Например, июнь - 6",
                IsRequare = false
            });
            fields251.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "year",
                Header = "Год снятия показаний",
                Name = "Год",
                Footer = "4 цифры. Например, 2016",
                IsRequare = false
            });
            
            provider251.Fields = fields251;
            
            List<ProviderNote> notes251 = new List<ProviderNote>();
            notes251.Add(new ProviderNote()
            {
                NoteType = NoteType.Warning,
                NoteText = "Если есть счетчик, то необходимо указать показания счетчика и дату снятия показаний"
            });
            
            provider251.Notes = notes251;
            
            providerElement275.Provider = provider251;
            // Group 77's next direct provider, 720a, with a ten-digit account and a period field,
            // and Regions {77}.
            ProviderElement providerElement276 = new ProviderElement();
            providerElement276.Parent = GetGroupByCode("subject77");
            providerElement276.UIElement = new UIElementInfo()
            {
                Label = "Мосэнергосбыт",
                Image = "mosenergosbit.png"
            };
            
            Provider provider252 = new Provider()
            {
                ProviderId = "720a"
            };
            List<IField> fields252 = new List<IField>();
            fields252.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{10}$",
                Key = "account",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            // The period field combines two checks. The pattern ^\d{4}$ checks only that the input
            // is four digits, and a DateFormatValidator built with the format string "mmyy" is
            // attached as the field's Validator. The footer shows a four-digit value. Any
            // month-and-year rule beyond the four-digit shape is left to that validator.
            fields252.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{4}$",
                Key = "date1",
                Header = "Оплачиваемый период ММГГ",
                Name = "Период",
                Footer = "Например, 0716",
                Validator = new DateFormatValidator("mmyy")
            });
            
            provider252.Fields = fields252;
            
            provider252.Regions = new int[]{77};
            
            providerElement276.Provider = provider252;
            // Group 77's provider 750b, from the same two-field template as the region providers
            // above, with Regions {77}.
            ProviderElement providerElement277 = new ProviderElement();
            providerElement277.Parent = GetGroupByCode("subject77");
            providerElement277.UIElement = new UIElementInfo()
            {
                Label = "Межрегионгаз Москва и МО",
                Image = "mrgasmoscow.png"
            };
            
            Provider provider253 = new Provider()
            {
                ProviderId = "750b"
            };
            List<IField> fields253 = new List<IField>();
            fields253.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,12}$",
                Key = "acc",
                Header = "Номер лицевого счета",
                Name = "Номер счета"
            });
            fields253.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{1,6}$",
                Key = "count",
                Header = "Показания счетчика",
                Name = "Счетчик",
                IsRequare = false
            });
            
            provider253.Fields = fields253;
            
            provider253.Regions = new int[]{77};
            
            providerElement277.Provider = provider253;
            // Group 77's last direct provider, 774. It has four fields: a nine-digit account, a
            // two-way enum and a two-digit month and year, each checked by a DiapasonValidator.
            ProviderElement providerElement278 = new ProviderElement();
            providerElement278.Parent = GetGroupByCode("subject77");
            providerElement278.UIElement = new UIElementInfo()
            {
                Label = "ПИК-Комфорт",
                Image = "piccomf.png"
            };
            
            Provider provider254 = new Provider()
            {
                ProviderId = "774"
            };
            List<IField> fields254 = new List<IField>();
            // ^\d{9}$ requires exactly nine digits. Here Header and Name are swapped compared with
            // fields such as 777's account, which matters only for display.
            fields254.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{9}$",
                Key = "account",
                Header = "Номер счета",
                Name = "Номер лицевого счета"
            });
            // Two choices, keys "1" and "2", under key "type". Providers 719a to 719m use the key
            // "typeaccount" and three choices, so the two enum layouts cannot share handling by
            // key.
            fields254.Add(new EnumField()
            {
                Key = "type",
                Name = "Тип платежа",
                Header = "Тип платежа",
                Values = new Dictionary<string,string>()
                {
                    {"1", "Коммунальные услуги"},
                    {"2", "Электроэнергия"}
                }
            });
            // ^\d{2}$ forces two digits, so "6" fails and "06" passes, as the footer shows. The
            // pattern alone accepts "00" to "99"; the DiapasonValidator is built with 1 and 12 to
            // narrow that.
            fields254.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{2}$",
                Key = "month",
                Header = "Месяц (2 цифры)",
                Name = "Месяц",
                Footer = "Например, июнь - 06",
                Validator = new DiapasonValidator(1, 12)
            });
            // Two-digit year: the pattern accepts "00" to "99", and the DiapasonValidator is built
            // with 10 and 99. Like the month, "5" fails the pattern, while "05" passes it and is
            // then subject to the validator.
            fields254.Add(new TextField()
            {
                FieldType = FieldTypeEnum.Regular,
                RegularExpression = "^\\d{2}$",
                Key = "year",
                Header = "Год (2 цифры)",
                Name = "Год",
                Footer = "2 цифры. Например, 16",
                Validator = new DiapasonValidator(10, 99)
            });
            
            provider254.Fields = fields254;
            
            provider254.Regions = new int[]{77};
            
            providerElement278.Provider = provider254;
            
            // Last statement of the method. Group 77's "addprv" append comes after its four direct
            // providers and its nested group, so it is the final thing this method attaches to
            // group 77.
            GetGroupByCode("subject77").Childs.Add(GetProviderById("addprv"));
        }
		
		#endregion Provider building 7
    }
}
