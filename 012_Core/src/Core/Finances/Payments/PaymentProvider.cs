/*
 * Persists payments in one Payment table in the SQLite database that the base provider resolves
 * for SQLiteDBaseEnum.Payments, and answers lookups by transaction, send state, account or phone
 * and day, and provider frequency. Each method opens and disposes its own connection from
 * DBaseName, so calls share no connection or transaction. Most row-returning queries go through
 * the private GetPayments, which binds named parameters from a dictionary and maps columns by
 * position, so their SELECT lists must keep the same ten columns in the same order. Rows are
 * written by AddPayment, flagged by MarkAsSendPayment and removed by DeletePayments or
 * DeleteAllPayments.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Core.Finances.Payments.Helpers;
using Core.Finances.Payments.Model;
using Core.SQLite;
using Helpers.Tracing;

// ReSharper disable SpecifyStringComparison

namespace Core.Finances.Payments
{
    internal class PaymentProvider : SQLiteBaseProvider
    {
        public override SQLiteDBaseEnum DBase
        {
            get { return SQLiteDBaseEnum.Payments; }
        }

        public void CreatePaymentTable()
        {
            // TransactionId is the primary key, so adding a payment with an existing id fails;
            // Comment and ExtData are the only nullable columns, matching the null checks in
            // GetPayments.
            var command = @"CREATE TABLE Payment ([TransactionId] INTEGER PRIMARY KEY NOT NULL, [ProviderId] TEXT NOT NULL, [Account] TEXT NOT NULL, [AmountAll] REAL NOT NULL, [Amount] REAL NOT NULL, [PaymentDate] DATETIME NOT NULL, [IsSended] BOOLEAN NOT NULL, [Comment] TEXT, [ExtData] TEXT, [Signature] TEXT NOT NULL);";

            CreateTable(command);
        }

        public bool PaymentTableIsExists()
        {
            return TableIsExists("Payment");
        }

        /// <summary>
        /// Binds every Payment field as a named parameter and catches nothing, so a duplicate
        /// TransactionId or another constraint failure reaches the caller.
        /// </summary>
        public void AddPayment(Payment payment)
        {
            var command = @"INSERT INTO Payment ([TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature]) 
                                    VALUES (@TransactionId, @ProviderId, @Account, @AmountAll, @Amount, @PaymentDate, @IsSended, @Comment, @ExtData, @Signature);";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(command, dbConnection))
                {
                    dbCommand.Parameters.AddWithValue("@TransactionId", payment.TransactionId);
                    dbCommand.Parameters.AddWithValue("@ProviderId", payment.ProviderId);
                    dbCommand.Parameters.AddWithValue("@Account", payment.Account);
                    dbCommand.Parameters.AddWithValue("@AmountAll", payment.AmountAll);
                    dbCommand.Parameters.AddWithValue("@Amount", payment.Amount);
                    dbCommand.Parameters.AddWithValue("@PaymentDate", payment.PaymentDate);
                    dbCommand.Parameters.AddWithValue("@IsSended", payment.IsSended);
                    dbCommand.Parameters.AddWithValue("@Comment", payment.Comment);
                    dbCommand.Parameters.AddWithValue("@ExtData", payment.ExtData);
                    dbCommand.Parameters.AddWithValue("@Signature", payment.Signature);

                    dbCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Counts every row again on each access; COUNT(*) comes back as a 64-bit value that
        /// Convert.ToInt32 narrows.
        /// </summary>
        public int TotalCount
        {
            get
            {
                const string command = @"SELECT COUNT(*) FROM Payment";

                using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
                {
                    dbConnection.Open();
                    using (var dbCommand = new SQLiteCommand(command, dbConnection))
                    {
                        return Convert.ToInt32(dbCommand.ExecuteScalar());
                    }
                }
            }
        }

        /// <summary>
        /// Binds false the same way GetNotSendedPayments does, so the count and that list cover the
        /// same rows.
        /// </summary>
        public int NotSendedCount
        {
            get
            {
                var command = @"SELECT COUNT(*) FROM Payment WHERE [IsSended] = @IsSend";

                using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
                {
                    dbConnection.Open();
                    using (var dbCommand = new SQLiteCommand(command, dbConnection))
                    {
                        dbCommand.Parameters.AddWithValue("@IsSend", false);
                        return Convert.ToInt32(dbCommand.ExecuteScalar());
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no row has this id, since FirstOrDefault on an empty list gives null.
        /// </summary>
        public Payment GetPaymentByTransactionId(long transactionId)
        {
            var command = @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] FROM Payment WHERE [TransactionId] = @TransactionId";

            return GetPayments(command, new Dictionary<string, object>
                                            {
                                                {"@TransactionId", transactionId}
                                            }).FirstOrDefault();
        }

        /// <summary>
        /// Loads the whole table into one list; there is no ORDER BY, so row order is whatever
        /// SQLite returns.
        /// </summary>
        public List<Payment> GetAllPayments()
        {
            var command = @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] FROM Payment";

            return GetPayments(command);
        }

        public List<Payment> GetNotSendedPayments()
        {
            // Selects rows not yet flagged as sent, the same set NotSendedCount counts.
            const string command = @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] FROM Payment WHERE [IsSended] = @IsSended";

            return GetPayments(command, new Dictionary<string, object>
                                            {
                                               {"@IsSended", false}
                                            });
        }

        /// <summary>
        /// Orders by TransactionId, not PaymentDate, so last means the three highest ids; fewer
        /// rows give a shorter list.
        /// </summary>
        public List<Payment> GetLast3Payments()
        {
            var command = @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] FROM Payment ORDER BY [TransactionId] DESC LIMIT 3";

            return GetPayments(command);
        }

        /// <summary>
        /// Maps provider id to its number of payments; GROUP BY makes each ProviderId unique, so
        /// Dictionary.Add never meets a duplicate key.
        /// </summary>
        public Dictionary<string, int> GetMostPaidProviders()
        {
            var providerInfo = new Dictionary<string, int>();
            var command = @"SELECT [ProviderId], COUNT(*) AS Count FROM Payment GROUP BY [ProviderId] ORDER BY Count DESC";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(command, dbConnection))
                {
                    using (var reader = dbCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            providerInfo.Add(reader.GetString(0), reader.GetInt32(1));
                        }
                    }
                }
            }

            return providerInfo;
        }

        /// <summary>
        /// Sets IsSended and overwrites the stored Signature in one statement; an id with no row
        /// updates nothing and raises no error.
        /// </summary>
        public void MarkAsSendPayment(long transactionId, string signature)
        {
            var command = @"UPDATE Payment SET [IsSended] = @IsSended, [Signature] = @Signature WHERE [TransactionId] = @TransactionId";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(command, dbConnection))
                {
                    // Parameters are matched by name, so the order they are added in need not
                    // follow the SQL.
                    dbCommand.Parameters.AddWithValue("@TransactionId", transactionId);
                    dbCommand.Parameters.AddWithValue("@Signature", signature);
                    dbCommand.Parameters.AddWithValue("@IsSended", true);

                    dbCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Null or empty input returns before any connection is opened.
        /// </summary>
        public void DeletePayments(long[] transactions)
        {
            if (transactions == null || transactions.Length == 0)
                return;

            var command = @"DELETE FROM Payment WHERE [TransactionId] IN (";

            // Builds the IN list from the ids: {5, 7, 9} gives DELETE FROM Payment WHERE
            // [TransactionId] IN (5,7,9), with no comma after the last one. Ids are longs, so each
            // piece is only digits and an optional minus sign.
            for (int i = 0; i < transactions.Length; i++)
            {
                command += transactions[i].ToString();

                if (i != transactions.Length - 1)
                {
                    command += ",";
                }
            }

            // The early return above ensures at least one id sits between the parentheses.
            command += ")";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(command, dbConnection))
                {
                    dbCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Removes every row but keeps the table.
        /// </summary>
        public void DeleteAllPayments()
        {
            var command = @"DELETE FROM Payment";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(command, dbConnection))
                {
                    dbCommand.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Finds provider and account pairs whose account contains the phone as a substring, most
        /// frequent pair first; each pair appears once because of the GROUP BY.
        /// </summary>
        public List<ProviderNumber> GetBindingsByPhone(string phone)
        {
            var results = new List<ProviderNumber>();

            var command = @"SELECT [ProviderId], [Account], COUNT(*) AS Count FROM Payment WHERE [Account] LIKE '%' || @Phone || '%' GROUP BY [ProviderId], [Account] ORDER BY Count DESC";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(command, dbConnection))
                {
                    // The phone is bound and joined to the % signs inside SQL, so it is never
                    // spliced into the command text; a null phone becomes an empty string, which
                    // matches every non-null account, and % or _ in it act as LIKE wildcards.
                    dbCommand.Parameters.AddWithValue("@Phone", phone ?? string.Empty);

                    using (var reader = dbCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            results.Add(new ProviderNumber
                            {
                                ProviderId = reader.GetString(0),
                                Requisites = reader.GetString(1)
                            });
                        }
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Returns the account of the highest-id payment to this provider whose account contains
        /// the phone, or an empty string when none matches.
        /// </summary>
        public string GetRequisitesByPhoneAndProviderId(string phone, string providerId)
        {
            var command = @"SELECT [Account] FROM Payment WHERE [ProviderId] = @ProviderId AND [Account] LIKE '%' || @Phone || '%' ORDER BY [TransactionId] DESC LIMIT 1";

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(command, dbConnection))
                {
                    dbCommand.Parameters.AddWithValue("@ProviderId", providerId);
                    dbCommand.Parameters.AddWithValue("@Phone", phone ?? string.Empty);

                    using (var reader = dbCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The loop returns on the first row; ORDER BY and LIMIT 1 already make
                            // it the latest by id.
                            return reader.GetString(0);
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Matches the account exactly within the half-open window from date to date plus one day;
        /// midnight covers one calendar day, while 15:00 covers 15:00 up to 15:00 the next day.
        /// Returns null when nothing matches.
        /// </summary>
        public Payment GetPaymentByAccountAndDate(string account, DateTime date)
        {
            var command = @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] 
                                   FROM Payment 
                                   WHERE [Account] = @Account AND
                                         [PaymentDate] >= @UpDate AND [PaymentDate] < @ToDate
                                   LIMIT 1";

            return GetPayments(command, new Dictionary<string, object>
                                              {
                                                  {"@Account", account},
                                                  {"@UpDate", date},
                                                  {"@ToDate", date.AddDays(1)}
                                              }).FirstOrDefault();
        }

        /// <summary>
        /// Matches the phone as a substring of the account in the same one-day window and, of the
        /// matches, returns the one with the largest AmountAll, or null.
        /// </summary>
        public Payment GetPaymentByPhoneAndDate(string phone, DateTime date)
        {
            var command =
                        @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] 
                                                 FROM Payment 
                                                 WHERE [Account] LIKE '%' || @Phone || '%' AND
                                                       [PaymentDate] >= @UpDate AND [PaymentDate] < @ToDate
                                                 ORDER BY [AmountAll] DESC
                                                 LIMIT 1";

            // A null phone becomes an empty string, which makes the phone filter match every
            // account, so the largest payment of the day overall is returned.
            return GetPayments(command, new Dictionary<string, object>
                                            {
                                                {"@Phone", phone ?? string.Empty},
                                                {"@UpDate", date},
                                                {"@ToDate", date.AddDays(1)}
                                            }).FirstOrDefault();
        }

        /// <summary>
        /// Returns all of the account's payments in the one-day window, highest id first, or an
        /// empty list.
        /// </summary>
        public List<Payment> GetPaymentsByAccountAndDate(string account, DateTime date)
        {
            var command = @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] 
                                   FROM Payment 
                                   WHERE [Account] = @Account AND
                                         [PaymentDate] >= @UpDate AND [PaymentDate] < @ToDate
                                   ORDER BY [TransactionId] DESC";

            return GetPayments(command, new Dictionary<string, object>
                                            {
                                                {"@Account", account},
                                                {"@UpDate", date},
                                                {"@ToDate", date.AddDays(1)}
                                            });
        }

        /// <summary>
        /// Same substring phone match over the one-day window, highest id first.
        /// </summary>
        public List<Payment> GetPaymentsByPhoneAndDate(string phone, DateTime date)
        {
            var command =
                        @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] 
                                                 FROM Payment 
                                                 WHERE [Account] LIKE '%' || @Phone || '%' AND
                                                       [PaymentDate] >= @UpDate AND [PaymentDate] < @ToDate
                                                 ORDER BY [TransactionId] DESC";

            return GetPayments(command, new Dictionary<string, object>
                                            {
                                                {"@Phone", phone ?? string.Empty},
                                                {"@UpDate", date},
                                                {"@ToDate", date.AddDays(1)}
                                            });
        }

        /// <summary>
        /// Selects payments whose ExtData contains sbj= followed somewhere later by a semicolon:
        /// a=1;sbj=X; matches, sbj=X with no semicolon after it does not.
        /// </summary>
        public List<Payment> GetPaymentsWithSubjects()
        {
            var command = @"SELECT [TransactionId], [ProviderId], [Account], [AmountAll], [Amount], [PaymentDate], [IsSended], [Comment], [ExtData], [Signature] FROM Payment WHERE [ExtData] LIKE '%sbj=%;%'";

            return GetPayments(command);
        }

        /// <summary>
        /// Shared row reader for the payment queries: binds each dictionary entry by its key, then
        /// maps columns 0 to 9 by position, so each caller's SELECT must list TransactionId through
        /// Signature in this order.
        /// </summary>
        private List<Payment> GetPayments(string commandText, Dictionary<string, object> parameters = null)
        {
            var paymentItems = new List<Payment>();

            using (var dbConnection = new SQLiteConnection(string.Format("Data Source={0};", DBaseName)))
            {
                dbConnection.Open();
                using (var dbCommand = new SQLiteCommand(commandText, dbConnection))
                {
                    if (parameters != null)
                    {
                        foreach (var key in parameters.Keys)
                        {
                            // Keys must carry the leading @ exactly as written in the SQL, e.g.
                            // @TransactionId.
                            dbCommand.Parameters.AddWithValue(key, parameters[key]);
                        }
                    }

                    using (var reader = dbCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Only Comment and ExtData are checked for NULL; the other columns are
                            // read directly, as the table declares them NOT NULL.
                            var payment = new Payment
                                            {
                                                TransactionId = reader.GetInt64(0),
                                                ProviderId = reader.GetString(1),
                                                Account = reader.GetString(2),
                                                AmountAll = reader.GetDecimal(3),
                                                Amount = reader.GetDecimal(4),
                                                PaymentDate = reader.GetDateTime(5),
                                                IsSended = reader.GetBoolean(6),
                                                Comment = reader.IsDBNull(7) ? null : reader.GetString(7),
                                                ExtData = reader.IsDBNull(8) ? null : reader.GetString(8),
                                                Signature = reader.GetString(9)
                                            };

                            paymentItems.Add(payment);
                        }
                    }
                }
            }

            // An empty list, not null, is returned when nothing matches.
            return paymentItems;
        }
    }
}
