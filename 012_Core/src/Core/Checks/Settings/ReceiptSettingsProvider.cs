namespace Core.Checks.Settings
{
    using System;
    using Core.Store;

    /// <summary>
    /// Класс предоставляет возможность сериализовать/десериализовать настройки форматов чеков.
    /// </summary>
    public static class ReceiptSettingsProvider
    {
        /// <summary>
        /// Метод записывает настройки форматов чеков в файл.
        /// </summary>
        /// <param name="settings">Настройки форматов чеков.</param>
        public static void SaveSettings(ReceiptSettings settings)
        {
            // The shared Serializer instance is replaced before writing, so later readers of
            // Serializer<ReceiptSettings>.Instance see these settings.
            Serializer<ReceiptSettings>.Instance = settings;
            Serializer<ReceiptSettings>.Serialize();
        }

        /// <summary>
        /// Метод возвращает настройки форматов чеков, указанных в файле.
        /// </summary>
        /// <returns>Настройки форматов чеков, указанных в файле.</returns>
        public static ReceiptSettings LoadSettings()
        {
            ReceiptSettings settings = null;

            // Any exception while reading falls back to Default, so this method does not throw for
            // unreadable settings.
            try
            {
                Serializer<ReceiptSettings>.Deserialize();
                settings = Serializer<ReceiptSettings>.Instance;
            }
            catch (Exception)
            {
                settings = ReceiptSettings.Default;
            }

            return settings;
        }
    }
}
