using System.Data.SQLite;
using Core.SQLite;

namespace Core.Cellular.MNP
{
    /// <summary>
    /// БД перенесенных номеров: MNP(Number — 10 цифр, ProviderId — оператор-получатель)
    /// </summary>
    public class MNPProvider : SQLiteBaseProvider
    {
        public override SQLiteDBaseEnum DBase
        {
            get { return SQLiteDBaseEnum.MNP; }
        }

        public void CreateMNPTable()
        {
            CreateTable(@"CREATE TABLE MNP ([Number] TEXT PRIMARY KEY, [ProviderId] TEXT NOT NULL);");
        }

        public string GetProviderId(string number)
        {
            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            using (var dbCommand = new SQLiteCommand(@"SELECT [ProviderId] FROM MNP WHERE [Number] = @number;", dbConnection))
            {
                dbConnection.Open();
                dbCommand.Parameters.AddWithValue("@number", number);
                return dbCommand.ExecuteScalar() as string;
            }
        }
    }
}
