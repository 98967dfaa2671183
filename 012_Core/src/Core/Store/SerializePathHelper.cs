/*
 * Maps a stored type to the file that Serializer, XmlSmartSerializer and AuthSerializer read and
 * write. GetPath compares the given type with each known type in turn and returns a path in one of
 * two folders under the working directory. The config folder holds network, authorization,
 * hardware and basic data; the settings folder holds the other types. A type with no match gets an
 * empty string. Each serializer calls GetPath once from its static constructor, so a type's path
 * is fixed for the life of the process.
 */
namespace Core.Store
{
    using System;
    using System.IO;
    using System.Collections.Generic;

    using Core.Settings.Common.BanknoteNominal;
    using Core.Settings.Common.Fiscal;
    using Core.Checks.Settings;
    using Core.CustomProviders.Model;
    using Core.Statistic.ValidatorEfficiency;


    using hardware.Common.Printers.Settings;

    using Core.Control.Statuses;
    using Core.Finances.Commissions.Model;
    using Core.Settings.Custom;
    using Core.Settings.Custom.Authorization;
    using Core.Settings.Custom.Banners;
    using Core.Settings.Custom.Basic;
    using Core.Settings.Custom.Bindings;
    using Core.Settings.Custom.Hardware;
    using Core.Settings.Custom.Interface;
    using Core.Settings.Custom.Lists;
    using Core.Settings.Custom.Network;

    /// <summary>
    /// Types are compared with Equals, so a derived class does not match its base class's entry,
    /// and a list only matches when its element type matches.
    /// </summary>
    public static class SerializePathHelper
    {
        //------------------------------------------------------------------------------------------------ Методы
        public static string GetPath(Type type)
        {
            //
            //. Для хранения общих данных о конфигурации устройства (настройки сети, хардварные настройки)
            if (type.Equals(typeof(NetworkSettings)))
            {
                // NetworkSettings, AuthorizationData, HardwareSettings and BasicData resolve to
                // the config folder; for example, NetworkSettings gives <current
                // dir>\config\NetworkSettings.dat.
                return Path.Combine(ConfigPath, "NetworkSettings.dat");
            }

            //
            //. Для хранения данных об авторизации устройства (терминал, логин, пароль)
            if (type.Equals(typeof(AuthorizationData)))
            {
                return Path.Combine(ConfigPath, "AuthData.dat");
            }

            //
            //. Для хранения хардварных настроек
            if (type.Equals(typeof(HardwareSettings)))
            {
                return Path.Combine(ConfigPath, "HardwareSettings.dat");
            }

            //
            //. Для хранения основных данных (текущий трансфер, баланс)
            if (type.Equals(typeof(BasicData)))
            {
                return Path.Combine(ConfigPath, "Basic.dat");
            }

            //
            //. Для хранения комиссии
            if (type.Equals(typeof(Commission)))
            {
                // Every match from here on goes to the settings folder.
                return Path.Combine(SettingsPath, "Commission.dat");
            }

            //
            // Реквизиты
            if (type.Equals(typeof(RequisitesSettings)))
            {
                return Path.Combine(SettingsPath, "Requisites.dat");
            }

            //
            // Недоступные провайдеры
            if (type.Equals(typeof(NotAvailableProvidersSettings)))
            {
                return Path.Combine(SettingsPath, "NotAvailableProviders.dat");
            }

            //
            //. Для хранения настроек текущего статуса агента
            if (type.Equals(typeof(SavedStatusesContainer)))
            {
                return Path.Combine(SettingsPath, "Statuses.dat");
            }

            //
            //. Для хранения принтерных настроек
            if (type.Equals(typeof(PrinterSettings)))
            {
                return Path.Combine(SettingsPath, "PrinterSettings.dat");
            }

            //
            //. Для хранения чекового макета
            if (type.Equals(typeof(ReceiptSettings)))
            {
                return Path.Combine(SettingsPath, "ReceiptSettings.dat");
            }

            //
            //. Для хранения списков от сервера
            if (type.Equals(typeof(List<Core.Settings.Common.Lists.ListElement>)))
            {
                // Generic lists are matched by their closed type, so List<ListElement> and
                // List<BanknoteNominalItem> get separate files.
                return Path.Combine(SettingsPath, "Lists.dat");
            }

            //
            //. Для хранения списка номиналов банкнот
            if (type.Equals(typeof(List<BanknoteNominalItem>)))
            {
                return Path.Combine(SettingsPath, "BanknoteNominals.dat");
            }

            //
            //. Для хранения настроек пользовательских провайдеров
            if (type.Equals(typeof(CustomProvidersModel)))
            {
                return Path.Combine(SettingsPath, "CustomProviders.dat");
            }

            //
            //. Для хранения настроек третьего баннера
            if (type.Equals(typeof(ThirdButtonModel)))
            {
                return Path.Combine(SettingsPath, "ThirdButton.dat");
            }

            //
            //. Для хранения настроек Топ-провайдеров
            if (type.Equals(typeof(TopProvidersModel)))
            {
                return Path.Combine(SettingsPath, "TopProviders.dat");
            }

            //
            //. Для хранения настроек баннеров
            if (type.Equals(typeof(BannersSettings)))
            {
                return Path.Combine(SettingsPath, "Banners.dat");
            }

            //
            //. Для хранения настроек фискального сервера
            if (type.Equals(typeof(FiscalServerSettings)))
            {
                return Path.Combine(SettingsPath, "FiscalServerSettings.dat");
            }

            //
            //. Для хранения настроек Белого Списка
            if (type.Equals(typeof(GlobalWhiteList)))
            {
                return Path.Combine(SettingsPath, "GlobalWhiteList.dat");
            }

            //
            //. Для хранения настроек Эффективности Купюроприемника
            if (type.Equals(typeof(ValidatorEfficiency)))
            {
                // This is the file that ValidatorEfficiencyFacade writes after every tenth event.
                return Path.Combine(SettingsPath, "ValidatorEfficiency.dat");
            }

            //
            //. Для хранения настроек монитора
            if (type.Equals(typeof(Core.Settings.Common.Monitor.MonitorWorkSettings)))
            {
                return Path.Combine(SettingsPath, "MonitorWorkSettings.dat");
            }

            //
            //. Для хранения остальных настроек
            if (type.Equals(typeof(Core.Settings.Common.OtherSettings)))
            {
                return Path.Combine(SettingsPath, "OtherSettings.dat");
            }

            //
            //. Для хранения SMS настроек
            if (type.Equals(typeof(Core.Settings.Common.SMSSettings)))
            {
                return Path.Combine(SettingsPath, "SMSSettings.dat");
            }

            //
            //. Для хранения настроек Привязок
            if (type.Equals(typeof(Core.Settings.Custom.Bindings.BindingsSettings)))
            {
                return Path.Combine(SettingsPath, "BindingsSettings.dat");
            }

            //
            //. Для хранения настроек Сторожевой собаки
            if (type.Equals(typeof(Core.Settings.Common.WatchDogSettings)))
            {
                return Path.Combine(SettingsPath, "WatchDogSettings.dat");
            }

            //
            //. Для хранения настроек скина
            if (type.Equals(typeof(Core.Settings.Common.InterfaceTheme.InterfaceThemeSettings)))
            {
                return Path.Combine(SettingsPath, "InterfaceThemeSettings.dat");
            }

            //
            //. Для хранения настроек чеков для Онлайн Ферм
            if (type.Equals(typeof(Core.Settings.Custom.ChecksForOnlineFarmSettings)))
            {
                return Path.Combine(SettingsPath, "ChecksForOnlineFarmSettings.dat");
            }

            //
            //. Для хранения настроек чеков для Столото
            if (type.Equals(typeof(Core.Settings.Custom.ChecksForNormevoSettings)))
            {
                return Path.Combine(SettingsPath, "ChecksForNormevoSettings.dat");
            }

            // No match returns an empty string instead of throwing. For such a type, Deserialize
            // reports the file as not found, because File.Exists is false for an empty path.
            return string.Empty;
        }

        //------------------------------------------------------------------------------------------------ Поля
        /// <summary> Путь к папке настроек
        private static readonly string SettingsPath = Path.Combine(Environment.CurrentDirectory, "settings");
        /// <summary>
        /// These static fields are initialized from the working directory before GetPath first
        /// reads them, even though they appear after it in the source.
        /// </summary>
        private static readonly string ConfigPath = Path.Combine(Environment.CurrentDirectory, "config");
    }
}
