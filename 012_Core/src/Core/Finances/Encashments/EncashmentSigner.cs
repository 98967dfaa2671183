/*
 * Computes the MD5-based signatures that protect archived records and current-tally rows.
 * Initialize stores the terminal id, login and password once, and both GetSignature overloads
 * throw until it has run. Each signature is the MD5 of the hashes of a fixed key, of the object's
 * ToString text and of the credentials, joined in that order. Changing ToString, the credentials
 * or the key text therefore breaks every stored signature, and the wrapper then discards those
 * records.
 */
using System;
using Core.Finances.Encashments.Model;
using Helpers.Crypto;

namespace Core.Finances.Encashments
{
    public static class EncashmentSigner
    {
        /// <summary>
        /// ID аппарата.
        /// </summary>
        private static int TerminalId { get; set; }

        /// <summary>
        /// Логин сотрудника.
        /// </summary>
        private static string Login { get; set; }

        /// <summary>
        /// Пароль сотрудника.
        /// </summary>
        private static string Password { get; set; }

        /// <summary>
        /// Признак того, что подписчик инициализирован.
        /// </summary>
        private static bool SignerReady { get; set; }

        public static void Initialize(int terminalId, string login, string password)
        {
            // Only the first call takes effect. Later calls with other credentials are ignored for
            // the life of the process, and signatures keep using the first values.
            if(!SignerReady)
            {
                TerminalId = terminalId;
                Login = login;
                Password = password;

                SignerReady = true;
            }
        }

        /// <summary>
        /// Получение подписи для инкассации.
        /// </summary>
        /// <param name="encashment">Инкассация.</param>
        /// <returns>MD5-хэш подписи.</returns>
        public static string GetSignature(Encashment encashment)
        {
            if (!SignerReady)
            {
                throw new Exception("EncashmentSigner не инициализирован");
            }

            var KEY1 = MD5HashHelper.GetMD5Hash("ENCASHMENT_SIGNATURE_KEY");
            // The credential text is hashed separately and appended after the object's hash, so
            // the same record signed on another terminal or by another login gets a different
            // signature.
            var KEY2 = MD5HashHelper.GetMD5Hash(string.Format("TerminalId={0}, Login={1}, Password={2}", TerminalId, Login, Password));

            var result = KEY1 + MD5HashHelper.GetMD5Hash(encashment.ToString()) + KEY2;

            return MD5HashHelper.GetMD5Hash(result);
        }

        /// <summary>
        /// Получение подписи для детали инкассации текущего состояния.
        /// </summary>
        /// <param name="encashment">Инкассация.</param>
        /// <returns>MD5-хэш подписи.</returns>
        public static string GetSignature(EncashmentDetail encashment)
        {
            if (!SignerReady)
            {
                throw new Exception("EncashmentSigner не инициализирован");
            }

            var KEY1 = MD5HashHelper.GetMD5Hash("ENCASHMENT_DETAIL_SIGNATURE_KEY");
            // A different key and a different field order from the record overload mean the same
            // ToString text gets different signatures from the two overloads.
            var KEY2 = MD5HashHelper.GetMD5Hash(string.Format("Password={0}, Login={1}, TerminalId={2}", Password, Login, TerminalId));

            var result = KEY1 + MD5HashHelper.GetMD5Hash(encashment.ToString()) + KEY2;

            return MD5HashHelper.GetMD5Hash(result);
        }
    }
}
