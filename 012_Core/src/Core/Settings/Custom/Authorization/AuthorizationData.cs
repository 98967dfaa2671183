/*
 * Holds the terminal credentials and a list of secret-menu users as one serializable record.
 * AddSecretMenuUser creates the list on first use and rejects a repeated phone. The lookup methods
 * treat a list that was never created as empty and return false or null instead of throwing.
 * IsValid checks only the terminal credentials, not the user list.
 */
namespace Core.Settings.Custom.Authorization
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    [Serializable]
    public class AuthorizationData : IAutoValidate
    {
        //------------------------------------------------------------------------------------------------ Свойства
        public int TerminalId { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// The setter is private, so in this class the list is created only by AddSecretMenuUser
        /// and stays null until the first user is added.
        /// </summary>
        public List<SecretMenuUser> SecretMenuUsers { get; private set; }

        //------------------------------------------------------------------------------------------------ Методы публичные
        public void AddSecretMenuUser(string phone, string password, SecretMenuUserRoleEnum role)
        {
            if (SecretMenuUsers == null)
            {
                SecretMenuUsers = new List<SecretMenuUser>();
            }

            // Phone matching is exact and case-sensitive; a second user with the same phone is
            // refused with ArgumentException.
            if (SecretMenuUsers.Count(x => x.SecretPhone == phone) != 0)
            {
                throw new ArgumentException("Пользователь с таким телефоном уже существует!");
            }

            SecretMenuUser item = new SecretMenuUser { Role = role, SecretPhone = phone, UserPassword = password };
            SecretMenuUsers.Add(item);
        }

        //------------------------------------------------------------------------------------------------ Интерфейс IAutoValidate
        public bool IsValid
        {
            get
            {
                // For example, TerminalId 5 with Login "a" and an empty Password is still invalid.
                if (TerminalId == 0)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(Login) || string.IsNullOrEmpty(Password))
                {
                    return false;
                }
                return true;
            }
        }

        public bool IsSecretMenuUser(string phone)
        {
            return ((SecretMenuUsers != null) && (SecretMenuUsers.Count(x => x.SecretPhone == phone) != 0));
        }

        public bool IsValidPassword(string phone, string password)
        {
            // Phone and password must both match on the same entry.
            return ((SecretMenuUsers != null) && (SecretMenuUsers.Count(x => (x.SecretPhone == phone) && (x.UserPassword == password)) != 0));
        }

        public SecretMenuUser GetUserByPhone(string phone)
        {
            // Returns the first entry with this phone, or null when nothing matches or the list
            // was never created.
            return ((SecretMenuUsers != null) ? SecretMenuUsers.FirstOrDefault(x => x.SecretPhone == phone) : null);
        }
    }
}
