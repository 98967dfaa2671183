using System.Data.SQLite;
using Core.SQLite;

namespace Core.Cellular.DEF
{
    /// <summary>
    /// БД плана нумерации: DEF(Code, FromNum, ToNum, ProviderId, Region) — диапазоны 7-значных номеров внутри кода
    /// </summary>
    public class DEFCodesProvider : SQLiteBaseProvider
    {
        public override SQLiteDBaseEnum DBase
        {
            get { return SQLiteDBaseEnum.DEFCodes; }
        }

        public void CreateDEFTable()
        {
            CreateTable(@"CREATE TABLE DEF ([Code] INTEGER NOT NULL, [FromNum] INTEGER NOT NULL, [ToNum] INTEGER NOT NULL, [ProviderId] TEXT NOT NULL, [Region] TEXT);");
        }

        /// <summary>
        /// Оператор и регион диапазона, в который входит номер
        /// </summary>
        public bool FindRange(int code, int number, out string providerId, out string region)
        {
            providerId = region = null;
            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            using (var dbCommand = new SQLiteCommand(@"SELECT [ProviderId], [Region] FROM DEF WHERE [Code] = @code AND @number BETWEEN [FromNum] AND [ToNum] LIMIT 1;", dbConnection))
            {
                dbConnection.Open();
                dbCommand.Parameters.AddWithValue("@code", code);
                dbCommand.Parameters.AddWithValue("@number", number);
                using (var result = dbCommand.ExecuteReader())
                {
                    if (!result.Read())
                    {
                        return false;
                    }

                    providerId = result.GetString(0);
                    region = result.IsDBNull(1) ? null : result.GetString(1);
                    return true;
                }
            }
        }
    }
}
