using System.Linq;
using DotRas;

namespace Network.ExternalLibsWrappers
{
    /// <summary>
    /// Подключения удаленного доступа Windows
    /// </summary>
    public static class Entries
    {
        /// <summary>
        /// Разрывает все активные подключения
        /// </summary>
        public static void HandUp()
        {
            foreach (var connection in new RasDialer().GetActiveConnections())
            {
                connection.HangUp();
            }
        }

        /// <summary>
        /// Имена подключений из телефонных книг всех пользователей и текущего
        /// </summary>
        public static string[] GetConnectionsNames()
        {
            using (var phoneBook = new RasPhoneBook())
            {
                phoneBook.Open(RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers));
                var names = phoneBook.Entries.Select(x => x.Name).ToList();
                phoneBook.Open(RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User));
                return names.Concat(phoneBook.Entries.Select(x => x.Name)).Distinct().ToArray();
            }
        }
    }
}
