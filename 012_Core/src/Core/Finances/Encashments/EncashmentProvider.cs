/*
 * Gives SQLite access to the encashment database, which has three tables: CurrentEncashment for
 * the running tally, Encashment for archived collection headers and EncashmentDetail for their
 * per-nominal rows. Each public method opens its own connection from DBaseName and closes it
 * before returning, so calls share no connection or transaction. Saving and deleting an archived
 * record each run in one transaction, which rolls back and rethrows on error. Reads load the
 * headers first and then attach the detail rows, grouped by record id.
 */
using System.Collections.Generic;
using Core.Finances.Encashments.Model;
using Core.Finances.Payments.Model;
using Core.SQLite;
using System.Data.SQLite;
using Helpers.Tracing;

namespace Core.Finances.Encashments
{
    /// <summary>
    /// Класс осуществляет работу с базой данных инкассаций.
    /// </summary>
    class EncashmentProvider : SQLiteBaseProvider
    {
        /// <summary>
        /// Chooses which database the base class works with. DBaseName, used in every connection
        /// string below, is inherited from that base class.
        /// </summary>
        public override SQLiteDBaseEnum DBase
        {
            get { return SQLiteDBaseEnum.Encashments; } 
        }

        public void CreateCurrentEncashmentTable()
        {
            // The table has no key or unique constraint. Only the update-then-insert order in
            // UpdateCurrentEncashmentDetail keeps a single row for each money type and nominal.
            string sql = @"CREATE TABLE CurrentEncashment
                                ([MoneyType] INTEGER NOT NULL,
                                 [Nominal] INTEGER NOT NULL,
                                 [Count] INTEGER NOT NULL,
                                 [Signature] TEXT NOT NULL);";

            CreateTable(sql);
        }

        public bool CurrentEncashmentTableIsExists()
        {
            return TableIsExists("CurrentEncashment");
        }

        public void CreateEncashmentDetailTable()
        {
            // SQLite enforces this foreign key only on connections that turn enforcement on, as
            // AddEncashment and DeleteEncashment do.
            string sql = @"CREATE TABLE EncashmentDetail ([EncashmentId] INTEGER NOT NULL,
                                        [MoneyType] INTEGER NOT NULL,
                                        [Nominal] INTEGER NOT NULL,
                                        [Count] INTEGER NOT NULL,
                                         FOREIGN KEY(EncashmentId) REFERENCES Encashment(EncashmentId));";

            CreateTable(sql);
        }

        public bool EncashmentDetailTableIsExists()
        {
            return TableIsExists("EncashmentDetail");
        }

        public void CreateEncashmentTable()
        {
            // With AUTOINCREMENT, SQLite never reuses the id of a deleted row. The signature
            // covers the id, so it can only be computed after the insert.
            string sql = @"CREATE TABLE Encashment ([EncashmentId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
                               [EncashmentDate] DATETIME NOT NULL,
                               [IsRegistered] BOOLEAN NOT NULL,
                               [BanknoteCount] INTEGER NOT NULL,
                               [BanknoteSum] INTEGER NOT NULL,
                               [CoinCount] INTEGER NOT NULL,
                               [CoinSum] INTEGER NOT NULL,
                               [Signature] TEXT NOT NULL);";

            CreateTable(sql);
        }

        public bool EncashmentTableIsExists()
        {
            return TableIsExists("Encashment");
        }

        /// <summary>
        /// Reads every tally row into a new object. An empty table gives an object with no Details.
        /// The reader ordinals follow the column order of the SELECT.
        /// </summary>
        public CurrentEncashment GetCurrentEncashment()
        {
            var result = new CurrentEncashment();

            string sql = "SELECT [MoneyType], [Nominal], [Count], [Signature] FROM CurrentEncashment";

            using (SQLiteConnection conn = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                conn.Open();

                using (SQLiteCommand command = new SQLiteCommand(sql, conn))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            CurrentEncashmentDetail detail = new CurrentEncashmentDetail
                            {
                                MoneyType = (MoneyTypeEnum)reader.GetInt32(0),
                                Nominal = reader.GetInt32(1),
                                Count = reader.GetInt32(2),
                                Signature = reader.GetString(3)
                            };

                            result.Details.Add(detail);
                        }
                    }
                }
            }

            return result;
        }

        public void UpdateCurrentEncashmentDetail(CurrentEncashmentDetail detail)
        {
            // The signature is stored with the count, so every change to a row's count must also
            // bring a fresh signature.
            string sql = "UPDATE CurrentEncashment SET [Count] = @cnt, [Signature] = @sign WHERE [MoneyType] = @mt AND [Nominal] = @nom";

            using (var connection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                connection.Open();

                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("@cnt", detail.Count);
                    command.Parameters.AddWithValue("@sign", detail.Signature);
                    command.Parameters.AddWithValue("@mt", detail.MoneyType);
                    command.Parameters.AddWithValue("@nom", detail.Nominal);

                    // If no row matches this money type and nominal, the update affects 0 rows and
                    // the same command, with the same parameters, is reused as an insert. Example:
                    // the first 100 note inserts a row, and each later 100 note updates it.
                    if (command.ExecuteNonQuery() == 0)
                    {
                        command.CommandText = "INSERT INTO CurrentEncashment ([MoneyType], [Nominal], [Count], [Signature]) VALUES (@mt, @nom, @cnt, @sign)";

                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes every row, whatever its money type.
        /// </summary>
        public void ClearCurrentEncashmentTable()
        {
            string sql = "DELETE FROM CurrentEncashment";

            using (var connection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                connection.Open();

                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The enum is passed as an int so that it compares equal to the INTEGER column.
        /// </summary>
        public void DeleteFromCurrentEncashmentTable(MoneyTypeEnum type)
        {
            string sql = "DELETE FROM CurrentEncashment WHERE [MoneyType] = @MoneyType";

            using (var connection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                connection.Open();

                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("@MoneyType", (int)type);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Saves a header and its details as one unit. The steps are: insert the header, read back
        /// its id, sign the record now that the id is known, store that signature, then insert each
        /// detail row. On failure the transaction rolls back, but the in-memory object may already
        /// carry the new Id and signature.
        /// </summary>
        public void AddEncashment(Encashment encashment)
        {
            // Транзакция.

            string sql = @"INSERT INTO Encashment ([EncashmentDate], [IsRegistered], [BanknoteCount], [BanknoteSum], [CoinCount], [CoinSum], [Signature]) 
                                        VALUES(@dt, @reg, @bc, @bs, @cc, @cs, @sgn);
                                   SELECT LAST_INSERT_ROWID();";

            string updateSql = "UPDATE Encashment SET [Signature] = @Signature WHERE [EncashmentId] = @EncashmentId";

            string detailSql = @"INSERT INTO EncashmentDetail ([EncashmentId], [MoneyType], [Nominal], [Count])
                                                VALUES (@id, @mt, @nom, @cnt)";

            // The foreign keys=true setting makes SQLite check that each detail row points to an
            // existing header.
            using (var connection = new SQLiteConnection(string.Format("Data Source={0};foreign keys=true", DBaseName)))
            {
                connection.Open();

                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // The INSERT and SELECT LAST_INSERT_ROWID run as one command on the same
                        // connection. ExecuteScalar returns the new row id from the SELECT as a
                        // 64-bit integer, which the cast relies on.
                        using (var command = new SQLiteCommand(sql, connection, transaction))
                        {
                            command.Parameters.AddWithValue("@dt", encashment.EncashmentDate);
                            command.Parameters.AddWithValue("@reg", encashment.IsRegistered);
                            command.Parameters.AddWithValue("@bc", encashment.BanknoteCount);
                            command.Parameters.AddWithValue("@bs", encashment.BanknoteSum);
                            command.Parameters.AddWithValue("@cc", encashment.CoinCount);
                            command.Parameters.AddWithValue("@cs", encashment.CoinSum);
                            command.Parameters.AddWithValue("@sgn", encashment.Signature);

                            // Чтобы не было просесов при вставке строки.
                            encashment.Id = (long)command.ExecuteScalar();
                        }

                        // При изменении id инкассации будет меняться и подпись. 
                        encashment.Signature = EncashmentSigner.GetSignature(encashment);

                        // The header was first inserted with the builder's signature. This update
                        // overwrites it inside the same transaction, so the committed row always
                        // holds the signature computed with the id.
                        using (var command = new SQLiteCommand(updateSql, connection, transaction))
                        {
                            command.Parameters.AddWithValue("@EncashmentId", encashment.Id);
                            command.Parameters.AddWithValue("@Signature", encashment.Signature);
                            command.ExecuteNonQuery();
                        }

                        // A record with no Details is saved as a header only.
                        // ValidateAndDeleteEncashments then treats its detail sum as 0.
                        foreach (var detail in encashment.Details)
                        {
                            using (var command = new SQLiteCommand(detailSql, connection, transaction))
                            {
                                command.Parameters.AddWithValue("@id", encashment.Id);
                                command.Parameters.AddWithValue("@mt", (int)detail.MoneyType);
                                command.Parameters.AddWithValue("@nom", detail.Nominal);
                                command.Parameters.AddWithValue("@cnt", detail.Count);
                                command.ExecuteNonQuery();
                            }
                        }

                        // Nothing is visible to other connections until this commit.
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Loads all headers, then all detail rows in a single query, rather than one query per
        /// record.
        /// </summary>
        public List<Encashment> GetAllEncashments()
        {
            string sql = "SELECT [EncashmentId], [EncashmentDate], [IsRegistered], [BanknoteCount], [BanknoteSum], [CoinCount], [CoinSum], [Signature] FROM Encashment";

            var result = GetEncashments(sql, null);

            if (result.Count != 0)
            {
                string detailsSql = "SELECT [EncashmentId], [MoneyType], [Nominal], [Count] FROM EncashmentDetail";

                // Достаем все детали инкассаций одним запросом.
                var details = GetEncashmentDetails(detailsSql);

                foreach (var encashment in result)
                {
                    List<EncashmentDetail> encashmentDetails;
                    // Records without detail rows get an empty list rather than null, so the sum
                    // check in the wrapper still works.
                    encashment.Details = details.TryGetValue(encashment.Id, out encashmentDetails) ? encashmentDetails : new List<EncashmentDetail>();
                }
            }

            return result;
        }

        public List<Encashment> GetNotRegisteredEncashments()
        {
            string sql = "SELECT [EncashmentId], [EncashmentDate], [IsRegistered], [BanknoteCount], [BanknoteSum], [CoinCount], [CoinSum], [Signature] FROM Encashment WHERE [IsRegistered] = @IsRegistered";

            var parameters = new Dictionary<string, object> { { "@IsRegistered", false } };

            var result = GetEncashments(sql, parameters);

            if (result.Count != 0)
            {
                // The id list is built only when at least one header was found, so the text never
                // ends as "IN ()". Example: ids 3 and 7 give "... IN (3,7)".
                string detailsSql = "SELECT [EncashmentId], [MoneyType], [Nominal], [Count] FROM EncashmentDetail WHERE [EncashmentId] IN (";

                for (int i = 0; i < result.Count; i++)
                {
                    // The ids are numbers read from the database and are written straight into the
                    // SQL text, so this query takes no parameters.
                    detailsSql += result[i].Id.ToString();

                    if (i != result.Count - 1)
                        detailsSql += ",";
                }

                detailsSql += ")";

                // Достаем все детали инкассаций одним запросом.
                var details = GetEncashmentDetails(detailsSql);

                foreach (var encashment in result)
                {
                    List<EncashmentDetail> encashmentDetails;
                    encashment.Details = details.TryGetValue(encashment.Id, out encashmentDetails) ? encashmentDetails : new List<EncashmentDetail>();
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes one archived record and its detail rows in a single transaction. Deleting an id
        /// that does not exist succeeds and changes nothing.
        /// </summary>
        public void DeleteEncashment(long encashmentId)
        {
            // Транзакция.
            
            string deteilSql = "DELETE FROM EncashmentDetail WHERE [EncashmentId] = @EncashmentId";
            string sql = "DELETE FROM Encashment WHERE [EncashmentId] = @EncashmentId";

            using (var connection = new SQLiteConnection(string.Format("Data Source={0};foreign keys=true", DBaseName)))
            {
                connection.Open();

                using (var transaction = connection.BeginTransaction())
                {
                    try
                    {
                        // The detail rows go first. With foreign keys enforced on this connection,
                        // deleting the header while detail rows still point to it would fail.
                        using (var command = new SQLiteCommand(deteilSql, connection, transaction))
                        {
                            command.Parameters.AddWithValue("@EncashmentId", encashmentId);
                            command.ExecuteNonQuery();
                        }

                        using (var command = new SQLiteCommand(sql, connection, transaction))
                        {
                            command.Parameters.AddWithValue("@EncashmentId", encashmentId);
                            command.ExecuteNonQuery();
                        }

                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Runs a single statement with no transaction. An id that does not exist updates nothing
        /// and raises no error.
        /// </summary>
        public void MarkEncashmentAsRegistered(long encashmentId, string signature)
        {
            string sql = "UPDATE Encashment SET [IsRegistered] = @IsRegistered, [Signature] = @Signature WHERE [EncashmentId] = @EncashmentId";

            using (var connection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                connection.Open();

                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.AddWithValue("@IsRegistered", true);
                    command.Parameters.AddWithValue("@Signature", signature);
                    command.Parameters.AddWithValue("@EncashmentId", encashmentId);

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Shared header reader for both queries. The parameters argument may be null when the
        /// query has none. Ordinals 0 to 7 assume the column order both callers use in their
        /// SELECT.
        /// </summary>
        private List<Encashment> GetEncashments(string commandText, Dictionary<string, object> parameters)
        {
            var result = new List<Encashment>();

            using (SQLiteConnection conn = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                conn.Open();

                using (SQLiteCommand command = new SQLiteCommand(commandText, conn))
                {
                    if(parameters != null)
                    {
                        foreach (var key in parameters.Keys)
                        {
                            command.Parameters.AddWithValue(key, parameters[key]);
                        }
                    }

                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Encashment encashment = new Encashment
                            {
                                Id = reader.GetInt64(0),
                                EncashmentDate = reader.GetDateTime(1),
                                IsRegistered = reader.GetBoolean(2),
                                BanknoteCount = reader.GetInt32(3),
                                BanknoteSum = reader.GetInt32(4),
                                CoinCount = reader.GetInt32(5),
                                CoinSum = reader.GetInt32(6),
                                Signature = reader.GetString(7)
                            };

                            result.Add(encashment);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Groups detail rows by EncashmentId. The first row for an id creates that id's list, and
        /// later rows are appended. Ids with no rows get no entry.
        /// </summary>
        private Dictionary<long, List<EncashmentDetail>> GetEncashmentDetails(string commandText)
        {
            var result = new Dictionary<long, List<EncashmentDetail>>();

            using (SQLiteConnection conn = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                conn.Open();

                using (SQLiteCommand command = new SQLiteCommand(commandText, conn))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var id = reader.GetInt64(0);

                            var detail = new EncashmentDetail
                            {
                                MoneyType = (MoneyTypeEnum)reader.GetInt32(1),
                                Nominal = reader.GetInt32(2),
                                Count = reader.GetInt32(3),
                            };

                            if (result.ContainsKey(id))
                            {
                                result[id].Add(detail);
                            }
                            else
                            {
                                result.Add(id, new List<EncashmentDetail> { detail });
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
