using System.Configuration;

namespace Update.Model
{
    /// <summary>
    /// Откуда брать обновление: FTP-сервер, учетная запись, каталог версии и время обновления
    /// </summary>
    public class SignatureConfiguration
    {
        public SignatureConfiguration(int updateTime, string directory, string adress, string login, string password)
        {
            UpdateTime = updateTime;
            Directory = directory;
            Adress = adress;
            Login = login;
            Password = password;
        }

        public int UpdateTime { get; private set; }

        public string Directory { get; private set; }

        /// <summary>
        /// Адрес FTP-сервера (хост или хост:порт)
        /// </summary>
        public string Adress { get; private set; }

        public string Login { get; private set; }

        public string Password { get; private set; }

        /// <summary>
        /// Сервер рекламных баннеров - из настроек программы (appSettings AdvertiseFtp*)
        /// </summary>
        public static SignatureConfiguration GetAdvertise()
        {
            var settings = ConfigurationManager.AppSettings;
            return new SignatureConfiguration(0, settings["AdvertiseFtpDirectory"], settings["AdvertiseFtpAddress"], settings["AdvertiseFtpLogin"], settings["AdvertiseFtpPassword"]);
        }
    }
}
