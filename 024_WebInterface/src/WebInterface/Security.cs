/*
 * Static helpers that build authorization and request signatures from nested MD5 hashes or one
 * SHA-1 hash, plus a random password generator. Strings become bytes through Encoding.Default, the
 * system ANSI code page, so the same text can hash differently under another code page. Get_MD5
 * returns 32 uppercase hex characters, and the signature methods hash and join these hex strings,
 * so nesting and order decide the result.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.IO.Compression;

namespace WebInterface
{
    /// <summary>
    /// Методы для работы с криптографией, стегонографией и т.д.
    /// </summary>
    public static class Security
    {
        public static byte[] CalculateSHA1(string text)
        {
            byte[] arr;

            byte[] bytes = Encoding.Default.GetBytes(text);
            using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
            {
                arr = sha1.ComputeHash(bytes);
            }
            return arr;
        }

        public static string Get_MD5(string input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] hashBytes = md5.ComputeHash(Encoding.Default.GetBytes(input));

            StringBuilder sBuilder = new StringBuilder();

            for (int i = 0; i < hashBytes.Length; i++)
            {
                sBuilder.Append(hashBytes[i].ToString("x2"));
            }

            // Each byte becomes two lowercase hex digits, and the whole string is then
            // upper-cased, so byte 0xAB ends up as "AB".
            return sBuilder.ToString().ToUpper();
        }

        public static string Get_MD5(byte[] input)
        {
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            byte[] hashBytes = md5.ComputeHash(input);

            StringBuilder sBuilder = new StringBuilder();

            for (int i = 0; i < hashBytes.Length; i++)
            {
                sBuilder.Append(hashBytes[i].ToString("x2"));
            }
            return sBuilder.ToString().ToUpper();
        }
        
        public static string GetSignForAuthorize(string login, string password, string salt)
        {
            // From inside out: login is hashed twice, password twice and salt once, then the three
            // hex strings are joined and hashed again; any change in nesting or order gives a
            // different sign.
            return Get_MD5(Get_MD5(Get_MD5(Get_MD5(login)) + Get_MD5(Get_MD5(password)) + Get_MD5(salt)));
        }

        public static byte[] GetSignForAuthorizePOS(string login, string password, string salt)
        {
            // Plain concatenation with no separator, so login "ab" with password "c" hashes the
            // same as "a" with "bc".
            return CalculateSHA1(login + password + salt);
        }


        public static string GetDigitalSign(long object_id, string login, string salt)
        {
            // The salt is used raw here, while login and object ID are hashed first.
            string s1 = Get_MD5(Get_MD5(login));
            string s2 = salt;
            string s3 = Get_MD5(object_id.ToString());
            return Get_MD5(s1 + s2 + s3);
        }

        public static string PasswordForPrivateKey(string sign, string password)
        {
            string str = Security.Get_MD5(sign + Security.Get_MD5(password));
            // MD5 hex is 32 characters long, so the result is its first 31.
            if (str.Length > 31)
                str = str.Substring(0, 31);

            return str;
        }

        public static string GetSignForRequest(string password, string login, string terminal_id, string salt, string soft)
        {
            // The salt hash goes in twice, once inside the nested part and once next to the hash
            // of soft.
            return Get_MD5(Get_MD5(Get_MD5(Get_MD5(password) + Get_MD5(login)) + Get_MD5(salt)) + Get_MD5(salt) + Get_MD5(soft));
        }

        public static string GetSignForResponse(string password, string login, string result_code, string balance, string overdraft, string salt)
        {
            // Same inner part as GetSignForRequest, followed by the hashes of result code, balance
            // and overdraft.
            return Get_MD5(Get_MD5(Get_MD5(Get_MD5(password) + Get_MD5(login)) + Get_MD5(salt)) + Get_MD5(result_code) + Get_MD5(balance) + Get_MD5(overdraft));
        }

        /// <summary>
        /// Взвращает случайный пароль
        /// </summary>
        /// <returns>Случайную строку</returns>
        public static string GetRandomBigPassword()
        {
            string s = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890";
            StringBuilder sb = new StringBuilder();
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                random.GetBytes(buffer);
                // The length is 12 to 14: a random value of 7 gives 7 % 3 = 1, and so 13
                // characters.
                int len = 12 + (int)(BitConverter.ToUInt32(buffer, 0) % 3);
                while (len-- > 0)
                {
                    random.GetBytes(buffer);
                    // Each character is picked by a fresh random value modulo the 62-character
                    // alphabet.
                    sb.Append(s[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)s.Length)]);
                }
            }
            // Lower-casing folds upper and lower letters together, so the result holds only
            // lowercase letters and digits.
            return sb.ToString().ToLower();
        }

        /// <summary>
        /// Получить цифровую подпись данных о неком устройстве для отправки это устройство 
        /// соответсвующих данных для авторизации
        /// </summary>
        /// <param name="login">Идентификатор устройства</param>
        /// <param name="password">Пароль (полученный при регистрации) для данного устройства</param>
        /// <param name="salt">Заранее известное устройству случайное число)</param>
        /// <returns>Цифровую подпись - строку</returns>
        public static string GetAuthDataSign(string login, string password, string salt)
        {
            // Login is hashed once and password twice before joining, unlike GetSignForAuthorize;
            // the outer hash then covers that result plus the salt hash.
            return Security.Get_MD5(
                Security.Get_MD5(Security.Get_MD5(login) + Security.Get_MD5(Security.Get_MD5(password))) + Security.Get_MD5(salt)
                );
        }

        /// <summary>
        /// Вычисляет XOR двух массивов
        /// </summary>
        /// <param name="a">Первый массив</param>
        /// <param name="b">Второй массив</param>
        /// <returns>Результат операции XOR над массивами a и b</returns>
        private static byte[] xorArray(byte[] a, byte[] b)
        {
            // The result has the length of a; if b is shorter, the index error is caught and the
            // bytes not yet set stay zero.
            byte[] c = new byte[a.Length];
            try
            {
                for (int i = 0; i < a.Length; i++)
                    c[i] = (byte)(a[i] ^ b[i]);
                return c;
            }
            catch
            {
                return c;
            }
        }

    }
}
