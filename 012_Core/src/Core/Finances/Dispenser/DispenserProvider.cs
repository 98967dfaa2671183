/*
 * Stores the bill counts of four dispenser cassettes as a single row in an SQLite table, using the
 * database that SQLiteBaseProvider names through DBaseName. CreateDispenserTable and
 * DispenserTableIsExists prepare the table, InsertIntoDispenserTable replaces the row, and
 * GetBillsCount reads it back. The insert and read methods each open their own connection.
 */
using System;
using System.Data.SQLite;
using Core.SQLite;

namespace Core.Finances.Dispenser
{
    public class DispenserProvider : SQLiteBaseProvider
    {  
        public override SQLiteDBaseEnum DBase
        {
            get { return SQLiteDBaseEnum.Dispenser; }
        }

        public void CreateDispenserTable()
        {
            String sql = "CREATE TABLE Dispenser "
                         + "([Cassete1BillsCount] INTEGER NOT NULL, "
                         + "[Cassete2BillsCount] INTEGER NOT NULL, "
                         + "[Cassete3BillsCount] INTEGER NOT NULL, "
                         + "[Cassete4BillsCount] INTEGER NOT NULL);";
            CreateTable(sql);
        }

        public Boolean DispenserTableIsExists()
        {
            return this.TableIsExists("Dispenser");
        }

        /// <summary>
        /// The input is padded or trimmed to exactly four counts: [5, 3] is stored as 5, 3, 0, 0,
        /// and a fifth value is dropped.
        /// </summary>
        public void InsertIntoDispenserTable(int[] cassetesBillsCount)
        {
            int[] values = new int[4];

            for (int i = 0; i < cassetesBillsCount.Length && i < values.Length; i++)
            {
                values[i] = cassetesBillsCount[i];
            }

            // Deleting first keeps the table at one row, which GetBillsCount relies on when it
            // reads only the first row.
            String sql = "DELETE FROM Dispenser;";

            String template =
                         "INSERT INTO Dispenser "
                         + "([Cassete1BillsCount],[Cassete2BillsCount],[Cassete3BillsCount],[Cassete4BillsCount]) "
                         + "VALUES (@cassete1,@cassete2,@cassete3,@cassete4);";

            // The delete and the insert share one connection and run one after the other.
            using (SQLiteConnection cn = new SQLiteConnection(String.Format("Data Source={0};", DBaseName)))
            {
                cn.Open();

                using (SQLiteCommand cmd = new SQLiteCommand(sql, cn))
                {
                    cmd.ExecuteNonQuery();
                }

                sql = template;

                using (SQLiteCommand cmd = new SQLiteCommand(sql, cn))
                {
                    // The values are bound as parameters, not spliced into the SQL text.
                    cmd.Parameters.AddWithValue("@cassete1", values[0]);
                    cmd.Parameters.AddWithValue("@cassete2", values[1]);
                    cmd.Parameters.AddWithValue("@cassete3", values[2]);
                    cmd.Parameters.AddWithValue("@cassete4", values[3]);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public int[] GetBillsCount()
        {
            try
            {
                String sql = "SELECT [Cassete1BillsCount], [Cassete2BillsCount], [Cassete3BillsCount], [Cassete4BillsCount] FROM Dispenser;";
                using (SQLiteConnection cn = new SQLiteConnection(String.Format("Data Source={0};", DBaseName)))
                {
                    cn.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, cn))
                    {
                        using (SQLiteDataReader row = cmd.ExecuteReader())
                        {
                            // Returns on the first row; any further rows are ignored.
                            while (row.Read())
                            {
                                return new[] {row.GetInt32(0), row.GetInt32(1), row.GetInt32(2), row.GetInt32(3)};
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            // An empty table, as right after creation, reads as four zeros.
            return new int[4];
        }
    }
}
