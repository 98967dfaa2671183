/*
 * Keeps the hopper's coin count as a single-row table in the SQLite database that the base
 * provider resolves for SQLiteDBaseEnum.Hopper. The table is created on demand, overwritten as a
 * whole on each write and read back as one integer, and HopperWrapper builds on these calls to add
 * coins and clamp the total.
 */
using System.Data.SQLite;
using Core.SQLite;

namespace Core.Finances.Hopper
{
    public class HopperProvider : SQLiteBaseProvider
    {
        /// <summary>
        /// Имя БД
        /// </summary>
        public override SQLiteDBaseEnum DBase
        {
            get { return SQLiteDBaseEnum.Hopper; }
        }

        /// <summary>
        /// Создает таблицу хоппера
        /// </summary>
        public void CreateHopperTable()
        {
            // The table has no key; InsertIntoHopperTable keeps it at one row by deleting before
            // inserting.
            var command = @"CREATE TABLE Hopper ([CoinsCount] INTEGER NOT NULL);";

            CreateTable(command);
        }

        /// <summary>
        /// Проверка таблицы хоппера в БД
        /// </summary>
        /// <returns>Результат проверки</returns>
        public bool HopperTableIsExists()
        {
            return TableIsExists("Hopper");
        }

        /// <summary>
        /// Вставляет данные в таблицу хоппера
        /// </summary>
        /// <param name="value">Количество монет</param>
        public void InsertIntoHopperTable(int value)
        {
            // Delete and insert run in that order on one open connection, so after success the
            // table holds only the new value; if the insert fails after the delete, the table is
            // empty and GetCoinsCount reads 0.
            var clearCommand = @"DELETE FROM Hopper;";
            var insertCommand = @"INSERT INTO Hopper ([CoinsCount]) VALUES ({0});";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(clearCommand, dbConnection))
                {
                    dbCommand.ExecuteNonQuery();
                }

                // The variable is reused for the insert text; value is an int, so only digits and
                // an optional minus sign are formatted in, e.g. 25 gives VALUES (25).
                clearCommand = string.Format(insertCommand, value);

                using (var dbCommand = new SQLiteCommand(clearCommand, dbConnection))
                {
                    dbCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Получить количество монет в хоппере
        /// </summary>
        /// <returns>Количество монет в хоппере</returns>
        public int GetCoinsCount()
        {
            try
            {
                string command = @"SELECT [CoinsCount] FROM Hopper;";

                using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
                {
                    dbConnection.Open();
                    using (var dbCommand = new SQLiteCommand(command, dbConnection))
                    {
                        using (var result = dbCommand.ExecuteReader())
                        {
                            // The first row's count is returned; an empty table skips the loop and
                            // yields 0, while the catch rethrows any exception.
                            while (result.Read())
                            {
                                return result.GetInt32(0);
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return 0;
        }
    }
}
