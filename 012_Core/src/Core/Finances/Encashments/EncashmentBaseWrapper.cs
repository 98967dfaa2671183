/*
 * Keeps the terminal's running cash tally in memory and in an SQLite store, and turns that tally
 * into signed, archived collection records. Initialize must run first. It fixes the signer
 * credentials, creates the tables, loads the current tally, discards the tally if any row's
 * signature does not match, and checks the archive. AddMoney, Collect and DumpCashless then change
 * the in-memory CurrentEncashment and the matching database rows together, and each one updates
 * LastChangeTimeCurrentEncashment. Every read of the archive passes through a check that deletes
 * each record whose signature or totals do not match, so reading can shrink the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Finances.Encashments.Model;
using Core.Finances.Payments.Model;
using Core.SQLite;
using Helpers.Tracing;

namespace Core.Finances.Encashments
{
    /// <summary>
    /// Класс обертка, позволяет работать с БД, без дополнительных действий, база данных
    /// создается автоматически. Класс является статичным, т.е. в приложении может использоватся
    /// только один экземпляр класса.
    /// Перед использованием необходимо вызвать Initialize: создаются таблицы БД, загружается
    /// текущее состояние инкассации и устанавливается флаг InitializeFlag.
    /// </summary>
    public static class EncashmentBaseWrapper
    {
        /// <summary>
        /// База данных инициализированна.
        /// </summary>
        private static bool InitializeFlag { get; set; }

        /// <summary>
        /// Состояние инкассации в данный момент.
        /// </summary>
        public static CurrentEncashment CurrentEncashment { get; private set; }

        /// <summary>
        /// Время последнего изменения инкассации.
        /// </summary>
        public static DateTime LastChangeTimeCurrentEncashment { get; private set; }

        /// <summary>
        /// Collect and MarkEncashmentAsRegistered raise this event with the current number of
        /// unregistered records. That number is re-read from the database, and invalid records are
        /// purged first, so handlers see only records that passed the check.
        /// </summary>
        public static event Action<int> NotRegisteredCountChange;

        /// <summary>
        /// Проинициализировать обертку для работы с инкассациями.
        /// </summary>
        /// <param name="terminalId">ID аппарата.</param>
        /// <param name="login">Логин сотрудника.</param>
        /// <param name="password">Пароль сотрудника.</param>
        public static void Initialize(int terminalId, string login, string password)
        {
            // InitializeFlag is set before any other work, so later calls do nothing even if this
            // call stops partway. Exceptions are logged and not rethrown. If the load did not
            // complete, CurrentEncashment may stay null, and AddMoney, Collect and DumpCashless
            // check for that.
            try
            {
                // Если БД еще не инициализированна ..
                if (!InitializeFlag)
                {
                    // Устанавливаем признак.
                    InitializeFlag = true;

                    // Устанавливаем время последнего изменения инкассации на сейчас.
                    LastChangeTimeCurrentEncashment = DateTime.Now;

                    // Инициализируем подписчик инкассаций.
                    EncashmentSigner.Initialize(terminalId, login, password);

                    // Работаем с БД.
                    var base_work = new EncashmentProvider();

                    // Создаем БД, если требуется.
                    if (base_work.CreateDBIfNotExists())
                    {
                        // Таблица требуемая для работы - создаем если необходимо.
                        if (!base_work.CurrentEncashmentTableIsExists())
                        {
                            // This table has one row per money type and nominal, each row with its
                            // own signature, and it is read back below as the tally.
                            base_work.CreateCurrentEncashmentTable();
                        }

                        // The Encashment table is created before EncashmentDetail because
                        // EncashmentDetail declares a foreign key to it.
                        if (!base_work.EncashmentTableIsExists())
                        {
                            base_work.CreateEncashmentTable();
                        }

                        if (!base_work.EncashmentDetailTableIsExists())
                        {
                            base_work.CreateEncashmentDetailTable();
                        }
                    }
                    else
                    {
                        // Залогируем ошибку.
                        Logs.Trace("EncashmentBaseWrapper.Initialize()", TraceCategoryEnum.Critical);
                    }

                    // Текущая инкассация.
                    CurrentEncashment = base_work.GetCurrentEncashment();

                    // Each stored tally row is checked with the detail overload of the signer. One
                    // mismatch replaces the whole tally with an empty one, and the remaining rows
                    // are not checked.
                    foreach (var i in CurrentEncashment.Details)
                    {
                        if (i.Signature != EncashmentSigner.GetSignature(i))
                        {
                            // Обнуляем.
                            CurrentEncashment = new CurrentEncashment();

                            // The table is emptied as well as the memory, so the next start does
                            // not reload the rejected rows.
                            base_work.ClearCurrentEncashmentTable();

                            Logs.Message("Попытка подмены текщуей инкассации! Инкассация удалена.");

                            break;
                        }
                    }

                    // The returned list is discarded. The call runs only to validate the archive
                    // and delete any record that fails the check.
                    GetAllEncashments();
                }
            }
            catch (Exception ex)
            {
                // Залогируем ошибку.
                Logs.Trace("EncashmentBaseWrapper.PaymentBaseWrapper(...)", ex, TraceCategoryEnum.Critical);
            }
        }

        /// <summary>
        /// Получает номиналы для определенного типа средства приема.
        /// </summary>
        /// <param name="type">Тип купюро\монетоприемника.</param>
        /// <returns>Номиналы.</returns>
        public static int[] GetNominals(MoneyTypeEnum type)
        {
            // A new array is built on every call, so a caller may modify the one it gets. Any type
            // not listed here, such as Card, gets an empty array.
            switch (type)
            {
                case MoneyTypeEnum.Banknote: return new[] { 10, 50, 100, 200, 500, 1000, 2000, 5000 };
                case MoneyTypeEnum.Coin: return new[] { 1, 2, 5, 10 };

                default: return new int[0];
            }
        }

        /// <summary>
        /// Получает валюту.
        /// </summary>
        public static string CurrencyName { get { return "руб."; } }

        /// <summary>
        /// Each read runs a database query and the validation pass, and that pass can delete rows.
        /// A value read twice may therefore differ, and reading it is not cheap.
        /// </summary>
        public static int NotRegisteredCount { get { return GetNotRegisteredEncashments().Count; } }

        /// <summary>
        /// Добавляет денежку.
        /// </summary>
        /// <param name="type">Тип купюро/монетоприемника.</param>
        /// <param name="nominal">Номинал.</param>
        public static void AddMoney(MoneyTypeEnum type, int nominal)
        {
            // Exceptions are logged and not rethrown, so the caller cannot tell whether the money
            // was recorded.
            try
            {
                if (CurrentEncashment == null)
                {
                    throw new Exception("EncashmentBaseWrapper не инициализирован");
                }

                // Обновляем время.
                LastChangeTimeCurrentEncashment = System.DateTime.Now;

                // The in-memory tally changes first and returns the affected row. That row is then
                // written with an update, or an insert if no row exists yet for this type and
                // nominal.
                var detail = CurrentEncashment.AddMoney(type, nominal);

                // Работаем с БД.
                var base_work = new EncashmentProvider();

                // Вставляем данные.
                base_work.UpdateCurrentEncashmentDetail(detail);
            }
            catch (Exception ex)
            {
                // Залогируем ошибку.
                Logs.Trace("EncashmentBaseWrapper.AddMoney(...)", ex, TraceCategoryEnum.Critical);
            }
        }

        /// <summary>
        /// Archives the banknote part, the coin part or all of the tally, then removes the archived
        /// rows from the tally. The wrapper must be initialized and the tally must not be empty, or
        /// the call logs an error and changes nothing.
        /// </summary>
        public static void Collect(EncashmentTypeEnum type)
        {
            try
            {
                var db = new EncashmentProvider();

                if (CurrentEncashment == null)
                {
                    throw new Exception("EncashmentBaseWrapper не инициализирован");
                }

                if (CurrentEncashment.IsEmpty)
                {
                    throw new Exception("Попытка инкассировать пустой терминал");
                }

                // Обновляем время.
                LastChangeTimeCurrentEncashment = System.DateTime.Now;

                // Example: with banknote row 100×3 and coin row 5×4, OnlyBillAcceptor gives an
                // archive record that holds only 100×3 (BanknoteSum 300), and the coin row stays
                // in the tally.
                var encashment = EncashmentBuilder.BuildEncashment(CurrentEncashment, type);

                // The archive record is saved before the tally is trimmed. If the save throws, the
                // catch below leaves both the memory and the CurrentEncashment table as they were.
                db.AddEncashment(encashment);

                // A type value not matched by any case still writes the archive record but trims
                // nothing from the tally.
                switch (type)
                {
                    case EncashmentTypeEnum.OnlyBillAcceptor:
                        // Обнуляем состояние всех купюр.
                        CurrentEncashment.Details = CurrentEncashment.Details.Where(x => x.MoneyType != MoneyTypeEnum.Banknote).ToList();
                        db.DeleteFromCurrentEncashmentTable(MoneyTypeEnum.Banknote);
                        break;

                    case EncashmentTypeEnum.OnlyCoinAcceptor:
                        // Обнуляем состояние всех монет.
                        CurrentEncashment.Details = CurrentEncashment.Details.Where(x => x.MoneyType != MoneyTypeEnum.Coin).ToList();
                        db.DeleteFromCurrentEncashmentTable(MoneyTypeEnum.Coin);
                        break;

                    // Full also drops Card rows, although EncashmentBuilder copies only banknote
                    // and coin rows into the archive record.
                    case EncashmentTypeEnum.Full:
                        // Обнуляем состояние всего.
                        CurrentEncashment.Details = new List<CurrentEncashmentDetail>();
                        db.ClearCurrentEncashmentTable();
                        break;
                }

                // The event is null when nothing has subscribed, so it is raised only if a handler
                // exists.
                if (NotRegisteredCountChange != null)
                {
                    NotRegisteredCountChange.Invoke(NotRegisteredCount);
                }
            }
            catch (Exception ex)
            {
                // Залогируем ошибку.
                Logs.Trace("EncashmentBaseWrapper.Collect(...)", ex, TraceCategoryEnum.Critical);
            }
        }

        /// <summary>
        /// Сбрасывает счетчик безнала: удаляет из текущей инкассации оплаты картой, купюры и монеты остаются.
        /// </summary>
        public static void DumpCashless()
        {
            // Removes the Card rows from memory and from the table without creating any archive
            // record. Banknote and coin rows stay as they were.
            try
            {
                if (CurrentEncashment == null)
                {
                    throw new Exception("EncashmentBaseWrapper не инициализирован");
                }

                // Обновляем время.
                LastChangeTimeCurrentEncashment = System.DateTime.Now;

                CurrentEncashment.Details = CurrentEncashment.Details.Where(x => x.MoneyType != MoneyTypeEnum.Card).ToList();
                new EncashmentProvider().DeleteFromCurrentEncashmentTable(MoneyTypeEnum.Card);
            }
            catch (Exception ex)
            {
                // Залогируем ошибку.
                Logs.Trace("EncashmentBaseWrapper.DumpCashless()", ex, TraceCategoryEnum.Critical);
            }
        }

        /// <summary>
        /// Returns every archived record that passes the signature and total check. Records that
        /// fail are deleted from the database during the call.
        /// </summary>
        public static List<Encashment> GetAllEncashments()
        {
            var encashments = new EncashmentProvider().GetAllEncashments();

            // Проверка целостности данных.
            return ValidateAndDeleteEncashments(encashments);
        }

        /// <summary>
        /// Same as GetAllEncashments, but limited to records whose IsRegistered flag is false in
        /// the database.
        /// </summary>
        public static List<Encashment> GetNotRegisteredEncashments()
        {
            var encashments = new EncashmentProvider().GetNotRegisteredEncashments();

            // Проверка целостности данных.
            return ValidateAndDeleteEncashments(encashments);
        }

        /// <summary>
        /// This method has no try/catch, so errors from the signer or the database reach the
        /// caller. The flag is set before signing, so the new signature is computed over the
        /// updated object. The database row then gets both values in one update.
        /// </summary>
        public static void MarkEncashmentAsRegistered(Encashment encashment)
        {
            encashment.IsRegistered = true;
            encashment.Signature = EncashmentSigner.GetSignature(encashment);

            new EncashmentProvider().MarkEncashmentAsRegistered(encashment.Id, encashment.Signature);

            if (NotRegisteredCountChange != null)
            {
                NotRegisteredCountChange.Invoke(NotRegisteredCount);
            }
        }

        /// <summary>
        /// Splits the records into valid and invalid. A record is valid only if its stored
        /// signature matches a fresh one and its detail sums add up to TotalSum. Invalid records
        /// are deleted from the database.
        /// </summary>
        private static List<Encashment> ValidateAndDeleteEncashments(List<Encashment> encashments)
        {
            // Id некорректных инкассаций.
            var invalidIds = new List<long>();

            // Корректные инкассации.
            var validEncashments = new List<Encashment>();

            // A record with a correct signature is still rejected if the sum of its detail rows
            // differs from TotalSum. A record with no detail rows sums to 0.
            foreach (var encashment in encashments)
            {
                bool valid = false;

                // Проверяем подпись.
                if (encashment.Signature == EncashmentSigner.GetSignature(encashment))
                {
                    // Проверяем сумму.
                    if (encashment.Details.Sum(x => x.Sum) == encashment.TotalSum)
                    {
                        valid = true;
                    }
                }

                if (valid)
                {
                    validEncashments.Add(encashment);
                }
                else
                {
                    invalidIds.Add(encashment.Id);
                }
            }

            // Удаляем некорректные инкассации.
            if (invalidIds.Count != 0)
            {
                // The log message counts every rejected record, including those rejected only for
                // their totals.
                Logs.Message(string.Format("Обнаружена неверная подпись у {0} инкассаций в БД. Удаление...", invalidIds.Count));

                foreach (var id in invalidIds)
                {
                    // Each deletion opens its own connection and transaction. If one deletion
                    // throws, the exception leaves this method, and the deletions already done
                    // stay in place.
                    new EncashmentProvider().DeleteEncashment(id);
                }
            }

            // An empty input returns an empty list and logs nothing.
            return validEncashments;
        }
    }
}
