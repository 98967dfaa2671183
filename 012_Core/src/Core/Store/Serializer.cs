/*
 * Keeps one shared instance per stored type and saves or loads it from the file
 * SerializePathHelper gives for that type. Serializer<T> uses binary formatting and
 * XmlSmartSerializer<T> uses XML; each closed generic type has its own lock, path and Instance.
 * Callers change Instance in place and then call Serialize. Deserialize replaces Instance with the
 * loaded object, and when no file exists it throws FileNotFoundException and leaves the previous
 * instance in place. Save errors are logged, not thrown.
 */
namespace Core.Store
{
    using System;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using Helpers.Tracing;
    using System.Xml.Serialization;

    /// <summary>
    /// The new() constraint lets the static constructor create a default Instance, so it has a
    /// value before any load.
    /// </summary>
    public static class Serializer<T> where T : new()
    {
        //------------------------------------------------------------------------------------------------ Мьютекс для сериализации
        private static object locker = new object();

        //------------------------------------------------------------------------------------------------ Свойства
        private static string Path { get; set; }
        /// <summary>
        /// The setter is public: callers such as BasicDataWrapper replace the object directly, and
        /// the replacement is what the next Serialize writes.
        /// </summary>
        public static T Instance { get; set; }

        //------------------------------------------------------------------------------------------------ Конструкторы
        static Serializer()
        {
            Instance = new T();
            Path = SerializePathHelper.GetPath(typeof(T));
        }

        //------------------------------------------------------------------------------------------------ Методы
        public static void Serialize()
        {
            lock (locker)
            {
                try
                {
                    // Overwrites the whole file. Exceptions are logged and not rethrown, so
                    // callers cannot tell whether the save happened.
                    using (FileStream stream = new FileStream(Path, FileMode.Create, FileAccess.Write))
                    {
                        new BinaryFormatter().Serialize(stream, Instance);
                    }
                }
                catch (Exception ex)
                {
                    Logs.Trace(ex, TraceCategoryEnum.ErrorLog);
                }
            }
        }

        public static void Deserialize()
        {
            // Unlike Serialize, errors here reach the caller: a missing file throws explicitly,
            // and read or format errors propagate.
            if (!File.Exists(Path))
            {
                throw new FileNotFoundException(string.Format("Файл {0} не найден", Path));
            }
            using (FileStream stream = new FileStream(Path, FileMode.Open, FileAccess.Read))
            {
                Instance = (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// The constructor does not create Instance, so it stays default(T), which is null for classes,
    /// until Deserialize runs or a caller sets it.
    /// </summary>
    public static class XmlSmartSerializer<T> where T : new()
    {
        //------------------------------------------------------------------------------------------------ Мьютекс для сериализации
        private static object locker = new object();

        //------------------------------------------------------------------------------------------------ Свойства
        private static string Path { get; set; }
        public static T Instance { get; set; }

        private static XmlSerializer serializer = null;

        //------------------------------------------------------------------------------------------------ Конструкторы
        static XmlSmartSerializer()
        {
            // One XmlSerializer per T is built here and reused by both methods.
            serializer = new XmlSerializer(typeof(T));
            Path = SerializePathHelper.GetPath(typeof(T));
        }

        //------------------------------------------------------------------------------------------------ Методы
        public static void Serialize()
        {
            lock (locker)
            {
                try
                {
                    using (FileStream stream = new FileStream(Path, FileMode.Create, FileAccess.Write))
                    {
                        serializer.Serialize(stream, Instance);
                    }
                }
                catch (Exception ex)
                {
                    Logs.Trace(ex, TraceCategoryEnum.ErrorLog);
                }
            }
        }

        public static void Deserialize()
        {
            if (!File.Exists(Path))
            {
                throw new FileNotFoundException(string.Format("Файл {0} не найден", Path));
            }
            using (FileStream stream = new FileStream(Path, FileMode.Open, FileAccess.Read))
            {
                Instance = (T)serializer.Deserialize(stream);
            }
        }
    }        
}
