/*
 * Keeps one unfinished payment (provider, account, amount, coin sum and cashless sum) in a
 * single-table SQLite database. SetIncomplete empties the table before it inserts, so each save
 * replaces the previous record. GetIncomplete reads the first row and then empties the table in a
 * finally block, so a saved payment can be read back only once. Each method opens and disposes its
 * own connection built from DBaseName, so no connection is shared between calls. The table has to
 * exist, through CreateIncompleteTable, before the read and write methods have anything to work
 * on.
 */
using Core.SQLite;

namespace Core.Finances.Incomplete
{
    public class IncompleteProvider : SQLiteBaseProvider
    {
        /// <summary>
        /// Overrides the base provider's database choice with the Incomplete database.
        /// </summary>
        public override SQLiteDBaseEnum DBase
        {
            get { return SQLiteDBaseEnum.Incomplete; }
        }

        public void CreateIncompleteTable()
        {
            // Every column is NOT NULL, so SQLite rejects an insert whose provider or account is
            // null. Amounts go into REAL columns and are read back with GetDecimal.
            string commandText = "CREATE TABLE Incomplete "
                                 + "([Provider] TEXT NOT NULL, "
                                 + "[Account] TEXT NOT NULL, "
                                 + "[Amount] REAL NOT NULL, "
                                 + "[CoinSum] REAL NOT NULL, "
                                 + "[CashlessSum] REAL NOT NULL);";

            CreateTable(commandText);
        }

        public bool IncompleteTableIsExists()
        {
            return TableIsExists("Incomplete");
        }

        public void ClearIncomplete()
        {
            string commandText = "DELETE FROM Incomplete;";
            
            // The connection is local to this call and is closed when the using block ends.
            using (System.Data.SQLite.SQLiteConnection connection = new System.Data.SQLite.SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                connection.Open();

                using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(commandText, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        public void SetIncomplete(string provider, string account, decimal amount, decimal coinSum, decimal cashlessSum)
        {
            // Clearing first keeps the table to a single row. It runs on its own connection, so if
            // the insert below fails, the table is left empty rather than holding the old record.
            ClearIncomplete();

            string commandText = "INSERT INTO Incomplete ([Provider], [Account], [Amount], [CoinSum], [CashlessSum]) " +                                 
                                 "VALUES (@provider, @account, @amount, @coinsum, @cashlesssum);";

            using (System.Data.SQLite.SQLiteConnection connection = new System.Data.SQLite.SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                connection.Open();

                using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(commandText, connection))
                {
                    // Values travel as parameters, so quotes in provider or account text do not
                    // alter the SQL.
                    command.Parameters.AddWithValue("@provider", provider);
                    command.Parameters.AddWithValue("@account", account);
                    command.Parameters.AddWithValue("@amount", amount);
                    command.Parameters.AddWithValue("@coinsum", coinSum);
                    command.Parameters.AddWithValue("@cashlesssum", cashlessSum);

                    command.ExecuteNonQuery();
                }
            }
        }

        public bool GetIncomplete(out string provider, out string account, out decimal amount, out decimal coinSum, out decimal cashlessSum)
        {
            bool result = false;

            // Out parameters must be assigned on every path, the exception path included. These
            // defaults are what the caller gets when the table is empty or the read fails.
            provider = account = string.Empty;
            amount = coinSum = cashlessSum = 0.00M;

            try
            {
                string commandText = "SELECT [Provider], [Account], [Amount], [CoinSum], [CashlessSum] FROM Incomplete";

                using (System.Data.SQLite.SQLiteConnection connection = new System.Data.SQLite.SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
                {
                    connection.Open();

                    using (System.Data.SQLite.SQLiteCommand command = new System.Data.SQLite.SQLiteCommand(commandText, connection))
                    {
                        using (System.Data.SQLite.SQLiteDataReader reader = command.ExecuteReader())
                        {
                            // Both branches below break, so only the first row is ever examined.
                            while (reader.Read())
                            {
                                provider = reader.GetString(0);
                                account = reader.GetString(1);
                                amount = reader.GetDecimal(2);
                                coinSum = reader.GetDecimal(3);
                                cashlessSum = reader.GetDecimal(4);

                                // A row with empty provider and account and an amount of zero or
                                // less counts as no payment. For example, "", "", 0 leaves result
                                // false while the out values keep what was read.
                                if (string.IsNullOrEmpty(provider) && string.IsNullOrEmpty(account) && amount <= 0M)
                                {
                                    break;
                                }
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure, such as a missing table or a column of the wrong type, returns
                // false. Out values may already hold the fields read before the failure.
                result = false;
            }
            finally
            {
                // Because this runs in finally, every read removes the record, whether it was
                // valid, empty or unreadable. An exception thrown by ClearIncomplete itself leaves
                // this method.
                ClearIncomplete();
            }

            return result;
        }
    }
}
