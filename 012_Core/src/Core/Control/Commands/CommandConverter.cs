/*
 * Maps numeric task codes to Command values using a fixed table built once in the static
 * constructor. CommandIsSupported answers whether a code is known. The single-code Convert throws
 * for unknown codes, while the array Convert silently drops them, so callers choose between strict
 * and lenient handling.
 */
namespace Core.Control.Commands
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Конвертер команд
    /// </summary>
    public static class CommandConverter
    {
        /// <summary>
        /// Список доступных команд
        /// </summary>
        private static Dictionary<long, Command> Binding { get; set; }

        /// <summary>
        /// Статический конструктор
        /// </summary>
        static CommandConverter()
        {
            // Dictionary.Add throws on a repeated key, so each code may appear only once here; a
            // duplicate would make the static constructor fail and the type unusable.
            Binding = new Dictionary<long, Command>();
            Binding.Add(25, Command.CommissionsLoading);
            Binding.Add(27, Command.ResetBillValidator);
            // Codes 55 and 56 both resolve to Command.Update, so the mapping is many-to-one and
            // cannot be inverted back to a single code.
            Binding.Add(55, Command.Update);
            Binding.Add(56, Command.Update);
            Binding.Add(63, Command.RecoilUpdate);
            Binding.Add(70, Command.Reset);
            Binding.Add(71, Command.HardReset);
            Binding.Add(72, Command.Restart);
            Binding.Add(75, Command.Shutdown);
            Binding.Add(80, Command.TimeSynchronization);
            Binding.Add(90, Command.StopTerminal);
            Binding.Add(95, Command.RecommenceTerminal);
            Binding.Add(101, Command.SendLogsOnServer);
            Binding.Add(1003, Command.Authorize);
            Binding.Add(1016, Command.GetThirdButton);
            Binding.Add(1020, Command.GetRequisites);
            Binding.Add(1025, Command.GetNotAvailableProviders);
            Binding.Add(1030, Command.GetCustomProviders);
            Binding.Add(1040, Command.LoadParametrizedTasks);
            Binding.Add(1100, Command.Screenshot);
            Binding.Add(1120, Command.GetBanners);
            Binding.Add(1121, Command.GetBindingsDictionary);
            Binding.Add(1130, Command.LoadGlobalWhiteList);
            Binding.Add(1200, Command.GetTerminalWorkParams);
            Binding.Add(1280, Command.GetTopProviders);
            Binding.Add(1320, Command.WriteInRegistry);            
        }

        /// <summary>
        /// Метод определяет поддерживается ли данная задача
        /// </summary>
        /// <param name="task">Задача</param>
        /// <returns>Флаг поддержки</returns>
        public static bool CommandIsSupported(long task)
        {
            // Pure lookup with no side effects; the table is never changed after the static
            // constructor.
            return Binding.ContainsKey(task);
        }

        /// <summary>
        /// Метод конвертации числового типа в класс
        /// </summary>
        /// <param name="task">Код типа</param>
        /// <returns>Класс</returns>
        public static Command Convert(long task)
        {
            // Checked first so that an unknown code raises ArgumentException instead of the
            // KeyNotFoundException the indexer would throw.
            if (Binding.ContainsKey(task))
            {
                return Binding[task];
            }

            throw new ArgumentException("Данная команда не поддерживается");
        }

        /// <summary>
        /// Метод конвертации числового типа в класс
        /// </summary>
        /// <param name="tasks">Коды типов</param>
        /// <returns>Класс</returns>
        public static Command[] Convert(long[] tasks)
        {
            // A null or empty input yields an empty array, never null.
            var result = new List<Command>();
            if (tasks != null)
            {
                foreach (var task in tasks)
                {
                    // Unknown codes are skipped. Input order is kept, and duplicates are not
                    // removed, so { 55, 56, 999 } gives { Update, Update }.
                    if (Binding.ContainsKey(task) == true)
                    {
                        result.Add(Binding[task]);
                    }
                }
            }

            // A new array on each call, so callers may change it freely.
            return result.ToArray();
        }
    }
}
