/*
 * Holds the terminal's commission state in static properties and serves it to the payment flow.
 * Initialize loads the saved model once or queues a download command. UpdateCommission replaces
 * the model and saves it. SetCurrentProvider picks the row for one provider, clamps it to any
 * configured limit and builds the calculator and text helper for it. GetAmountTo, CommissionText
 * and CommissionDescription then read that selection until ClearCommission or the next
 * SetCurrentProvider resets it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Control.Commands;
using Core.Finances.Commissions.Model;
using Core.Store;
using GUIModel.Model.ProviderModel;
using Helpers.Tracing;

namespace Core.Finances.Commissions
{
    public static class CommissionsWrapper
    {
        private static Boolean InitializeFlag { get; set; }
        private static Core.Finances.Commissions.Model.Commission Commissions { get; set; }

        private static Provider CurrentProvider { get; set; }
        /// <summary>
        /// Calculator and TextHelper are non-null exactly when CurrentCommission is, since all
        /// three are set together in SetCurrentProvider and cleared together in ClearCommission.
        /// </summary>
        private static CommissionRow CurrentCommission { get; set; }

        private static CommissionCalculator Calculator { get; set; }
        private static CommissionTextHelper TextHelper { get; set; }

        /// <summary>
        /// Инициализация комиссии
        /// </summary>
        public static void Initialize(int terminalId)
        {
            try
            {
                if (!InitializeFlag)
                {
                    // The flag is set before any work, so after a failed first attempt later calls
                    // do not retry.
                    InitializeFlag = true;

                    if (File.Exists(SerializePathHelper.GetPath(typeof(Commission))))
                    {
                        Serializer<Commission>.Deserialize();
                        Commissions = Serializer<Commission>.Instance;

                        // A saved model for another terminal id is still kept in memory, but a
                        // fresh download is queued.
                        if (Commissions.TerminalId != terminalId)
                        {
                            Logs.Message("Терминал был перелогинен. Необходима загрузка комиссий с сервера");
                            CommandController.AddCommand(Command.CommissionsLoading);
                        }
                    }
                    else
                    {
                        Logs.Message("Необходима загрузка комиссий с сервера");
                        CommandController.AddCommand(Command.CommissionsLoading);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read or deserialization failure falls back to queuing a download;
                // Commissions keeps its earlier value, which may be null.
                Logs.Message("Ошибка при десериализации комиссий.Необходима загрузка комиссий с сервера");
                Logs.Trace("CommissionsWrapper.Initialize(...)", ex, TraceCategoryEnum.Settings);
                CommandController.AddCommand(Command.CommissionsLoading);
            }
        }

        /// <summary>
        /// Обновление модели комиссии
        /// </summary>
        public static void UpdateCommission(Core.Finances.Commissions.Model.Commission commission)
        {
            var result = commission;
            Commissions = result;
            // The serializer instance and the in-memory model refer to the same object before it
            // is written to disk.
            Serializer<Commission>.Instance = result;
            Serializer<Commission>.Serialize();

            Logs.Message("Комиссии успешно обновлены");
        }

        /// <summary>
        /// Установка текущего провайдера услуг
        /// </summary>
        /// <param name="provider">Провайдер услуг</param>
        public static void SetCurrentProvider(Provider provider)
        {
            // All derived state is cleared first, so a provider with no matching row ends up with
            // no commission.
            CurrentCommission = null;

            Calculator = null;
            TextHelper = null;

            CurrentProvider = provider;

            // Before any model is loaded, no row is found, and the provider stays commission-free
            // unless a limit sets one.
            if (Commissions != null)
            {
                CurrentCommission =
                    Commissions.Items.FirstOrDefault(x => x.ProviderId == provider.ProviderId);
            }

            try
            {
                if (LimitBindingWrapper.HasLimit(provider.ProviderId))
                {
                    CommissionLimit limit = LimitBindingWrapper.GetLimit(provider.ProviderId);

                    // NoCommission overrides both the row that was found and the bounds.
                    if (limit.NoCommission)
                    {
                        CurrentCommission = null;
                    }
                    else
                    {
                        // MoreThen(null, x) is false, so a provider without its own row takes the
                        // minimum. For example, an own row at a fixed 1 against a fixed minimum of
                        // 2 fails 1 > 2 and is replaced.
                        if (limit.Minimum != null && !CommissionComparer.MoreThen(CurrentCommission, limit.Minimum))
                        {
                            CurrentCommission = limit.Minimum;
                        }

                        // The maximum is checked after the minimum, so it wins when both apply;
                        // because LessThen is strict, a row equal to the maximum is also replaced.
                        if (limit.Maximum != null && !CommissionComparer.LessThen(CurrentCommission, limit.Maximum))
                        {
                            CurrentCommission = limit.Maximum;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failing limit lookup or comparison is only logged, and the row chosen up to
                // that point is kept.
                Logs.Trace("CommissionsWrapper.SetCurrentProvider(...)", ex, TraceCategoryEnum.Settings);
            }

            if (CurrentCommission != null)
            {
                Calculator = new CommissionCalculator(CurrentCommission);
                TextHelper = new CommissionTextHelper(CurrentCommission);
            }
        }

        /// <summary>
        /// Очистка комиссии
        /// </summary>
        public static void ClearCommission()
        {
            CurrentCommission = null;

            Calculator = null;
            TextHelper = null;
        }

        /// <summary>
        /// Получение суммы к зачислению
        /// </summary>
        /// <param name="amountFrom">Сумма общая</param>
        /// <param name="coinSum">Сумма монет</param>
        /// <returns>Итоговая сумма</returns>
        public static decimal GetAmountTo(decimal amountFrom, decimal coinSum)
        {
            // With no row, the full amount is credited and coinSum is ignored.
            if ((CurrentCommission != null))
            {
                return Calculator.GetAmountTo(amountFrom, coinSum);
            }
            return amountFrom;
        }

        /// <summary>
        /// Получение объекта с текстом комиссии
        /// </summary>
        /// <returns>Объект с текстом комиссии</returns>
        public static List<String> CommissionText
        {
            get
            {
                if (CurrentCommission != null)
                {
                    return TextHelper.GetText();
                }

                // A new list is returned on each call, so callers may change it.
                return new List<string>{"Комиссия 0% (не взимается)"};
            }
        }


        public static List<CommissionTextDescription> CommissionDescription
        {
            get
            {
                if (CurrentCommission != null)
                {
                    return TextHelper.GetCommissionTextDescription();
                }

                return new List<CommissionTextDescription> { new CommissionTextDescription("Комиссия 0% (не взимается)")  };
            }
        }
    }
}
