/*
 * Turns lines of bank records into BankInfo objects, stores them in a SQLite Banks table and looks
 * them up by BIC. BankInfoLoader.Parse reads each line's bik, name and city attributes through
 * AttributesParser and turns &quot; back into double quotes. BankInfoProvider creates the table,
 * inserts parsed items and fetches the first row with a matching Bic, opening a new connection to
 * its database file on each call. BankInfoWrapper checks once that the database and table exist
 * and stores the result in BanksReady. Lookups reach the database only when that check passed;
 * otherwise they get a BankInfo whose only value is a fixed placeholder Name.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using Helpers.Parsers;
using Helpers.Tracing;

namespace Core.Banks {
    public class BankInfo {
        public virtual string Bic { get; set; }
        public virtual string Name { get; set; }
        public virtual string City { get; set; }
    }

    public static class BankInfoLoader {
        /// <summary>
        /// Only entries from index 2 up to, but not including, the last one are parsed. With 5
        /// entries, i runs over 2 and 3; with fewer than 4 entries the list comes back empty.
        /// </summary>
        public static List<BankInfo> Parse(string[] source) {
            var bankInfos = new List<BankInfo>();

            for(int i = 2; i < source.Length - 1 /* оставляем последнюю '' пустой */; i++) {
                var attrParser = new AttributesParser(source[i]);

                bankInfos.Add(new BankInfo {
                    Bic = attrParser.GetParamValue("bik").Replace("&quot;", "\""),
                    Name = attrParser.GetParamValue("name").Replace("&quot;", "\""),
                    City = attrParser.GetParamValue("city").Replace("&quot;", "\"")
                });
            }

            return bankInfos;
        }
    }

    public class BankInfoProvider : SQLite.SQLiteBaseProvider {
        public override SQLite.SQLiteDBaseEnum DBase => SQLite.SQLiteDBaseEnum.Banks;

        /// <summary>
        /// The columns are declared NOT NULL in the order Bic, Name, City, which GetBankByBic
        /// relies on when it reads by position. Check BanksTableIsExists first, because SQLite
        /// rejects CREATE TABLE for a table that already exists.
        /// </summary>
        public void CreateBanksTable() {
            var cmdText = "CREATE TABLE Banks ([Bic] TEXT NOT NULL, [Name] TEXT NOT NULL, [City] TEXT NOT NULL);";

            CreateTable(cmdText);
        }

        public bool BanksTableIsExists() {
            return TableIsExists("Banks");
        }

        /// <summary>
        /// A null list throws before any connection is opened. Each item gets its own command over
        /// one shared connection, with no explicit transaction. Null properties are stored as empty
        /// strings so the NOT NULL columns accept them.
        /// </summary>
        public void InsertIntoBanksTable(List<BankInfo> items) {
            var cmdText = "INSERT INTO Banks ([Bic], [Name], [City]) VALUES (@bic, @name, @city);";

            if(items == null)
                throw new ArgumentNullException();

            using(var connection = new SQLiteConnection($"Data Source={DBaseName};")) {
                connection.Open();

                foreach(var item in items)
                    using(var command = new SQLiteCommand(cmdText, connection)) {
                        command.Parameters.AddWithValue("@bic", item.Bic ?? string.Empty);
                        command.Parameters.AddWithValue("@name", item.Name ?? string.Empty);
                        command.Parameters.AddWithValue("@city", item.City ?? string.Empty);
                        command.ExecuteNonQuery();
                    }
            }
        }

        /// <summary>
        /// Reads columns 0, 1 and 2 as Bic, Name and City, following the table's declared order. It
        /// returns on the first row, and the using blocks dispose the reader, command and
        /// connection. When no row matches, it returns null.
        /// </summary>
        public BankInfo GetBankByBic(string bic) {
            var cmdText = "SELECT * FROM Banks WHERE [Bic] = @bic LIMIT 1;";

            using(var connection = new SQLiteConnection($"Data Source={DBaseName};")) {
                connection.Open();

                using(var command = new SQLiteCommand(cmdText, connection)) {
                    command.Parameters.AddWithValue("@bic", bic);

                    using(var reader = command.ExecuteReader()) {
                        while(reader.Read()) {
                            return new BankInfo {
                                Bic = reader.GetString(0),
                                Name = reader.GetString(1),
                                City = reader.GetString(2)
                            };
                        }
                    }
                }
            }

            return null;
        }
    }

    public static class BankInfoWrapper {
        private static bool BanksReady { get; set; }

        /// <summary>
        /// Runs once, before the class is first used. Any exception is only logged and leaves
        /// BanksReady false, so every later lookup returns the placeholder.
        /// </summary>
        static BankInfoWrapper() {
            try {
                var bankInfoProvider = new BankInfoProvider();

                if(bankInfoProvider.DBaseIsExists() &&
                   bankInfoProvider.BanksTableIsExists())
                    BanksReady = true;

                if(!BanksReady)
                    Logs.Trace("Ошибка! Коды банков не существуют!", TraceCategoryEnum.Error);
            } catch(Exception exc) {
                Logs.Trace("BankInfoWrapper.BankInfoWrapper()", exc, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// The empty body is deliberate: calling it forces the static constructor to run, so the
        /// readiness check and its log happen at a chosen moment rather than on the first lookup.
        /// </summary>
        public static void Initialize() {}

        public static BankInfo GetBankInfoByBic(string bic) {
            // When the banks are not ready, this returns a new object with only Name set; Bic and
            // City stay null.
            return BanksReady ? new BankInfoProvider().GetBankByBic(bic) : new BankInfo { Name = "Определен" };
        }
    }
}
