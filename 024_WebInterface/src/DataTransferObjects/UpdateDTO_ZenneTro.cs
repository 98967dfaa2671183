/*
 * Fetches a kiosk's update settings for one terminal: a restart time, an updates directory, a
 * service address and login credentials. The request carries only the terminal ID. The response
 * carries the five settings, each marked SignedMember. ConfigUpdateZenneTroMapper builds the
 * request, returns it from getDTO, and in Process copies all five values onto its own properties
 * for the caller to read.
 */
using System;
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
    /// <summary>
    /// Базовый класс запроса настроек обновления киоска
    /// </summary>
    public abstract class ConfigUpdateZenneTro : BaseDTO
    {
        /// <summary>
        /// Request and response both report this type through the shared base.
        /// </summary>
        public override string RequestType
        {
            get
            {
                return "3.1";
            }
        }

        public override string ExtensionData
        {
            get
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Запрос настроек обновления киоска
    /// </summary>
    public class Request_ConfigUpdateZenneTro : ConfigUpdateZenneTro
    {
        public Request_ConfigUpdateZenneTro()
        {
        }

        public Request_ConfigUpdateZenneTro(long terminalID)
        {
            TerminalID = terminalID;
        }

        [SignedMember]
        public long TerminalID { get; set; }


        public override bool IsValid
        {
            get
            {
                // Zero and negative terminal IDs are invalid.
                return TerminalID > 0 ;
            }
        }
    }

    /// <summary>
    /// Ответ на запрос настроек обновления киоска
    /// </summary>
    public class Response_ConfigUpdateZenneTro : ConfigUpdateZenneTro
    {
        public Response_ConfigUpdateZenneTro()
        {
        }

        /// <summary>
        /// Assigns the values without checks; validity is judged later by IsValid.
        /// </summary>
        public Response_ConfigUpdateZenneTro(int updateTime, string directory, string adress, string login, string password)
        {
            UpdateTime  = updateTime;
            Directory = directory;
            Adress = adress;
            Login = login;
            Password = password;
        }
        /// <summary>
        /// Время перезапуска
        /// </summary>
        [SignedMember]
        public int UpdateTime { get; set; }
        
        /// <summary>
        /// Директория, где лежат обновления
        /// </summary>
        [SignedMember]
        public string Directory { get; set; }

        /// <summary>
        /// адрес сервиса обновлений
        /// </summary>
        [SignedMember]
        public string Adress { get; set; }

        /// <summary>
        /// Логин для доступа к серверу обновлений
        /// </summary>
        [SignedMember]
        public string Login { get; set; }

        /// <summary>
        /// Пароль для доступа к серверу обновлений
        /// </summary>
        [SignedMember]
        public string Password { get; set; }

        public override bool IsValid
        {
            get
            {
                // Every setting must be present: UpdateTime must be above zero and all four
                // strings non-empty, so UpdateTime 0 or an empty Password alone makes the response
                // invalid.
                if (UpdateTime <= 0 || String.IsNullOrEmpty(Directory) || String.IsNullOrEmpty(Adress) || String.IsNullOrEmpty(Login) || String.IsNullOrEmpty(Password)) return false;

                return true;
            }
        }
    }

    /// <summary>
    /// Маппер запроса настроек обновления киоска
    /// </summary>
    public class ConfigUpdateZenneTroMapper : ITypeDTOMapper
    {
        /// <summary>
        /// Created once in the constructor and returned by every getDTO call.
        /// </summary>
        private Request_ConfigUpdateZenneTro req;
        /// <summary>
        /// These five mirror the response and keep their default values until Process runs.
        /// </summary>
        public int UpdateTime { get; set; }
        public string Directory { get; set; }
        public string Adress { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public ConfigUpdateZenneTroMapper(long terminalID)
        {
            req = new Request_ConfigUpdateZenneTro(terminalID);
        }

        #region ITypeDTOMapper Members
        public virtual BaseDTO getDTO() { return req; }
        /// <summary>
        /// Process does not check IsValid, so values from an invalid response, such as UpdateTime 0
        /// or null strings, are copied as they are.
        /// </summary>
        public void Process(BaseDTO dto)
        {
            Response_ConfigUpdateZenneTro a = dto as Response_ConfigUpdateZenneTro;
            // Null or another DTO type throws ArgumentException before any property is changed.
            if (a == null) { throw new ArgumentException("Неверный аргумент"); }
            UpdateTime = a.UpdateTime;
            Directory = a.Directory;
            Adress = a.Adress;
            Login = a.Login;
            Password = a.Password;
        }
        #endregion
    }
}
