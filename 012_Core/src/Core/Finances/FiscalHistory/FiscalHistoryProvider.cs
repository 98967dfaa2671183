/*
 * Stores and looks up the fiscal text and QR code kept for a payment transaction, one row per
 * transaction id, in the SQLite database that the base provider resolves for
 * SQLiteDBaseEnum.FiscalHistory. A caller checks the table with FiscalHistoryTableIsExists and
 * creates it with CreateFiscalHistoryTable before writing with AddFiscalHistory or reading with
 * GetFiscalHistory. Each call opens and disposes its own connection built from DBaseName, so calls
 * share no connection state.
 */
using System.Data.SQLite;
using Core.SQLite;

namespace Core.Finances.FiscalHistory
{
    public class FiscalHistoryProvider : SQLiteBaseProvider
    {
        /// <summary>
        /// Имя БД
        /// </summary>
        public override SQLiteDBaseEnum DBase
        {
            get { return SQLiteDBaseEnum.FiscalHistory; }
        }
        /// <summary>
        /// Создает таблицу fiscal history
        /// </summary>
        public void CreateFiscalHistoryTable()
        {
            // TransactionId is the primary key, so a second AddFiscalHistory for the same
            // transaction fails with a constraint error instead of overwriting the first row.
            var command = @"CREATE TABLE FiscalHistory ([TransactionId] INTEGER PRIMARY KEY NOT NULL, [FiscalText] TEXT, [QrCode] TEXT);";

            CreateTable(command);
        }

        /// <summary>
        /// Проверка таблицы fiscal history
        /// </summary>
        /// <returns>Результат проверки</returns>
        public bool FiscalHistoryTableIsExists()
        {
            return TableIsExists("FiscalHistory");
        }

        /// <summary>
        /// Values are bound as parameters, so the text and QR code are stored as given; errors here
        /// are not caught and reach the caller.
        /// </summary>
        public void AddFiscalHistory(long transaction, string fiscaltext, string qrcode)
        {
            var command = @"INSERT INTO FiscalHistory ([TransactionId], [FiscalText], [QrCode]) VALUES (@transaction, @fiscaltext, @qrcode);";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(command, dbConnection))
                {
                    dbCommand.Parameters.AddWithValue("@transaction", transaction);
                    dbCommand.Parameters.AddWithValue("@fiscaltext", fiscaltext);
                    dbCommand.Parameters.AddWithValue("@qrcode", qrcode);

                    dbCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns true on the first matching row; a missing row and any exception swallowed by the
        /// empty catch both give false, so the caller cannot tell them apart.
        /// </summary>
        public bool GetFiscalHistory(long transaction, out string fiscaltext, out string qrcode)
        {
            // Set before the query, so when no row matches the caller receives empty strings
            // rather than null.
            fiscaltext = string.Empty;
            qrcode = string.Empty;            

            try
            {

                var command = @"SELECT [FiscalText], [QrCode] FROM FiscalHistory WHERE [TransactionId] = @transaction;";

                using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
                {
                    dbConnection.Open();
                    using (var dbCommand = new SQLiteCommand(command, dbConnection))
                    {
                        dbCommand.Parameters.AddWithValue("@transaction", transaction);
                        using (var reader = dbCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                fiscaltext = reader.GetString(0);
                                qrcode = reader.GetString(1);
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {                
            }

            return false;
        }
    }
}
