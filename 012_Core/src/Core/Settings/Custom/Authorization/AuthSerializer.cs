/*
 * Saves and loads the AuthorizationData record as a binary-serialized, encrypted file. The static
 * constructor fixes the file path through SerializePathHelper and derives the key once from a
 * machine-specific value, so reading uses the key of the machine doing the reading. Serialize
 * formats the object in memory, encrypts the bytes and overwrites the file under a lock.
 * Deserialize reverses those steps and throws FileNotFoundException when there is no file.
 */
namespace Core.Settings.Custom.Authorization
{
    using System.IO;
    using System.Text;
    using System.Runtime.Serialization.Formatters.Binary;

    using Core.Store;
    using Helpers.Crypto;

    public static class AuthSerializer
    {
        //------------------------------------------------------------------------------------------------ Мьютекс для сериализации
        private static object locker;

        //------------------------------------------------------------------------------------------------ Свойства
        private static string Path { get; set; }

        private static byte[] Key { get; set; }

        //------------------------------------------------------------------------------------------------ Конструкторы
        static AuthSerializer()
        {
            // Runs before either method is first called, so the lock object always exists when
            // Serialize needs it.
            locker = new object();
            Path = SerializePathHelper.GetPath(typeof(AuthorizationData));
            Key = GetKey();
        }

        //------------------------------------------------------------------------------------------------ Методы
        public static void Serialize(AuthorizationData obj)
        {
            lock (locker)
            {
                // FileMode.Create truncates any existing file, so each call replaces the whole
                // record.
                using (FileStream fs = new FileStream(Path, FileMode.Create, FileAccess.Write))
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        new BinaryFormatter().Serialize(ms, obj);
                        // The object is formatted into memory first because encryption works on
                        // the complete byte array.
                        var tmpBytes = Encryptor.Encrypt(ms.ToArray(), Key);
                        fs.Write(tmpBytes, 0, tmpBytes.Length);
                    }
                }
            }
        }

        public static AuthorizationData Deserialize()
        {
            if (!File.Exists(Path))
            {
                throw new FileNotFoundException(string.Format("Файл {0} не найден", Path));
            }

            using (FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.Read))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The buffer is sized to the whole file, so the encrypted content is read in a
                    // single call.
                    var tmpBytes = new byte[fs.Length];
                    fs.Read(tmpBytes, 0, tmpBytes.Length);
                    byte[] decryptedBytes = Encryptor.Decrypt(tmpBytes, Key);
                    ms.Write(decryptedBytes, 0, decryptedBytes.Length);
                    // Rewinds the stream so BinaryFormatter starts at the first decrypted byte
                    // instead of the end.
                    ms.Position = 0;
                    return (AuthorizationData)new BinaryFormatter().Deserialize(ms);
                }
            }
        }

        private static byte[] GetKey()
        {
            //. Ключ байты = MD5(Hello + MD5(UniqueMachineKey) + Pumpkins!)
            string k = "Hello";
            string l = "Pumpkins!";
            string p = UniqueKeyHelper.GetUniqueMachineKey();
            // The machine key is hashed before it is combined with the two fixed strings, and the
            // combined text is then hashed again.
            string mKey = MD5HashHelper.GetMD5Hash(k + MD5HashHelper.GetMD5Hash(p) + l);
            // The characters of the hash string become the key bytes, so the key length equals the
            // length of the string GetMD5Hash returns.
            byte[] key = Encoding.UTF8.GetBytes(mKey);
            return key;
        }
    }
}
