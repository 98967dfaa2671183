/*
 * Gives each of the program's SQLite databases a file path, plus basic file and schema operations.
 * A derived provider names its database through the abstract DBase value. DBaseName turns that
 * value into a path via SQLiteDBaseHelper.GetDBaseName, and every other method works on that path.
 * CreateDBIfNotExists makes the file, TableIsExists reads the table names from sqlite_master, and
 * CreateTable runs a statement the caller supplies. Each method opens and disposes its own
 * connection, so no connection state is kept between calls.
 */
namespace Core.SQLite
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.SQLite;
    using Helpers.Tracing;

    /// <summary>
    /// Derived classes must supply DBase; every other member is virtual, so a subclass can override
    /// DBaseName to point at a different file.
    /// </summary>
    public abstract class SQLiteBaseProvider
    {
        //------------------------------------------------------------------------------------------------ Конструктор
        protected SQLiteBaseProvider() { }
        
        //------------------------------------------------------------------------------------------------ Свойства
        /// <summary>
        /// Тип БД
        /// </summary>
        public abstract SQLiteDBaseEnum DBase { get; }

        /// <summary>
        /// Имя БД
        /// </summary>
        public virtual string DBaseName { get { return SQLiteDBaseHelper.GetDBaseName(DBase); } }

        //------------------------------------------------------------------------------------------------ Методы
        /// <summary>
        /// Создает БД, если она не существует
        /// </summary>
        public virtual bool CreateDBIfNotExists()
        {
            // Any failure is logged to the error log and returned as false, including the explicit
            // check after creation, so callers get a bool instead of an exception.
            try
            {
                // An existing file is left untouched and counts as success, whatever it contains.
                if (!File.Exists(DBaseName))
                {
                    SQLiteConnection.CreateFile(DBaseName);
                    // Checks again after creation, so a file that did not appear is reported as
                    // false through the catch below.
                    if (!File.Exists(DBaseName))
                    {
                        throw new Exception(string.Format("Ошибка при создании файла БД {0}", DBase.ToString()));
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.ErrorLog);
                return false;
            }
        }

        /// <summary>
        /// Список таблиц в БД (в нижнем регистре)
        /// </summary>
        public virtual IList<string> GetDBaseTables()
        {
            // The query returns names already sorted; each is lower-cased so that TableIsExists
            // can compare them without regard to case.
            IList<string> lst = new List<string>();
            using (SQLiteConnection connection = new SQLiteConnection(string.Format(@"Data Source={0};", DBaseName)))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' ORDER BY name;", connection))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        // Each row from the reader is enumerated as a DbDataRecord, and only its
                        // name column is read.
                        foreach (DbDataRecord item in reader)
                        {
                            lst.Add(item["name"].ToString().ToLower());
                        }
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Проверка на существования таблицы в базе данных SQLite.
        /// </summary>
        /// <param name="tableName">Название таблицы в базе данных SQLite</param>
        /// <returns>true - таблица есть, false - таблицы нет</returns>
        public virtual bool TableIsExists(string tableName)
        {
            // Queries the database again on every call. The argument is lower-cased to match the
            // list, so 'Payments' finds a table stored as 'payments', and a null tableName throws.
            return GetDBaseTables().Contains(tableName.ToLower());
        }

        /// <summary>
        /// Создание таблицы
        /// </summary>
        /// <param name="commandText">Команда создания таблицы</param>
        protected virtual void CreateTable(string commandText)
        {
            // commandText is run exactly as given, so it must be a complete statement; no
            // existence check happens here.
            using (SQLiteConnection connection = new SQLiteConnection(string.Format(@"Data Source={0};", DBaseName)))
            using (SQLiteCommand command = new SQLiteCommand(commandText, connection))
            {
                // The connection is opened only after the command is bound to it, and both are
                // disposed when the block ends.
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary> Проверка существования БД
        public virtual bool DBaseIsExists()
        {
            // Checks only that the file exists, not that it holds a valid database.
            return File.Exists(DBaseName);
        }
    }

    /// <summary>
    /// Maps each database kind to a file in one of two folders under the current working directory.
    /// </summary>
    public static class SQLiteDBaseHelper
    {
        //------------------------------------------------------------------------------------------------ Поля
        /// <summary> Путь к папке репозитария скриптов создания БД
        public static readonly string RepositoryBases = Path.Combine(Environment.CurrentDirectory, "repository");

        /// <summary> Путь к папке БД
        public static readonly string DBases = Path.Combine(Environment.CurrentDirectory, "db");

        //------------------------------------------------------------------------------------------------ Методы
        public static string GetDBaseName(SQLiteDBaseEnum dbase)
        {
            // DEFCodes, MNP and Banks resolve to the repository folder and the other kinds to db;
            // for example, Payments gives <current dir>\db\Payments.db. A value without a case
            // throws NotImplementedException.
            switch (dbase)
            {
                case SQLiteDBaseEnum.DEFCodes: return Path.Combine(RepositoryBases, "DEF.db");
                case SQLiteDBaseEnum.MNP: return Path.Combine(RepositoryBases, "MNP.db");
                case SQLiteDBaseEnum.Payments: return Path.Combine(DBases, "Payments.db");
                case SQLiteDBaseEnum.Encashments: return Path.Combine(DBases, "Encashments.db");
                case SQLiteDBaseEnum.Banks: return Path.Combine(RepositoryBases, "Banks.db");
                case SQLiteDBaseEnum.Hopper: return Path.Combine(DBases, "Hopper.db");
                case SQLiteDBaseEnum.Dispenser: return Path.Combine(DBases, "Dispenser.db");
                case SQLiteDBaseEnum.Incomplete: return Path.Combine(DBases, "Incomplete.db");
                case SQLiteDBaseEnum.FiscalHistory: return Path.Combine(DBases, "FiscalHistory.db");
                default: throw new NotImplementedException("SQLiteDBaseHelper.GetDBaseName(...)");
            }
        }
    }
}
