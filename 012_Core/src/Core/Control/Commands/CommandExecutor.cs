/*
 * Runs the commands queued in CommandController by calling the handler bound to each command.
 * Initialize must come first: it stores the command-to-handler map and starts a timer. A pass also
 * runs on demand through the public Execute. Within one pass, each queued command is tried once,
 * in ascending enum order. A command is removed from the queue only when its handler returns true;
 * otherwise it stays queued for a later pass. The IsExecuting flag keeps timer and on-demand
 * passes from overlapping.
 */
namespace Core.Control.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Helpers.Tracing;

    /// <summary>
    /// Исполнитель комманд
    /// </summary>
    public static class CommandExecutor
    {
        /// <summary>
        /// Флаг исполнения
        /// </summary>
        private static bool IsExecuting { get; set; }

        /// <summary>
        /// Объект синхронизации
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Привязка функций и анкетов
        /// </summary>
        private static Dictionary<Command, Func<bool>> Binding { get; set; }

        /// <summary>
        /// Таймер проверки команд
        /// </summary>
        private static Timer ExecutorTimer { get; set; }        

        /// <summary>
        /// Метод инициализации класса
        /// </summary>
        /// <param name="binding">Привязка команд к функциям исполнения</param>
        public static void Initialize(Dictionary<Command, Func<bool>> binding)
        {
            Binding = binding;
            // The first pass runs 120000 ms (2 minutes) after Initialize, then every 60000 ms (1
            // minute). Calling Initialize again replaces both the map and the timer reference.
            ExecutorTimer = new Timer(Execute, null, 120000, 60000);
        }

        /// <summary>
        /// Метод выполнения команд
        /// </summary>
        public static void Execute()
        {
            // Queues the private pass on a thread-pool thread through the delegate's asynchronous
            // invocation, so the caller returns at once.
            new Action<object>(Execute).BeginInvoke(null, null, null);
        }

        /// <summary>
        /// Метод выполнения команд
        /// </summary>
        /// <param name="state">Состояние задачи</param>
        private static void Execute(object state)
        {
            // The flag is tested and set under the lock, so only one pass runs at a time; a
            // concurrent call returns immediately instead of waiting.
            lock (locker)
            {
                if (IsExecuting == false)
                {
                    IsExecuting = true;
                }
                else
                {
                    return;
                }
            }

            try
            {
                // Before Initialize, this throws, and the empty catch below swallows it, so the
                // pass ends silently without logging anything.
                if (Binding == null) throw new Exception("CommandExecutor not Initialize");

                var handled = new List<Command>();
                // The queue is re-read on each iteration, so commands added while the pass is
                // running are picked up in the same pass.
                while (ExistUnhadledCommand(handled))
                {
                    var command = GetCommandForExecute(handled);
                    // Marked as handled before its handler runs, so a handler that returns false
                    // is not retried in this pass, and the loop always ends.
                    handled.Add(command);
                    if (Binding.ContainsKey(command))
                    {
                        // Only a true result removes the command. Example: if Update's handler
                        // returns false, Update stays queued and is tried again on the next timer
                        // tick.
                        if (Binding[command]())
                        {
                            CommandController.ClearCommand(command);
                        }
                    }
                    else
                    {
                        Logs.Trace(string.Format("Комманда {0} не поддерживается", command.ToString()), TraceCategoryEnum.INFORMATION);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Cleared in finally, so an exception inside a handler does not block later
                // passes.
                IsExecuting = false;
            }
        }

        /// <summary>
        /// Проверка наличия необработанной команды
        /// </summary>
        /// <param name="handled">Список обработанных команд</param>
        /// <returns>Флаг наличия</returns>
        private static bool ExistUnhadledCommand(List<Command> handled)
        {
            var commands = CommandController.GetCommands();
            foreach (var command in commands)
            {
                // True as soon as any queued command is missing from the handled list; with an
                // empty queue this returns false and the pass does nothing.
                if (handled.Contains(command) == false) return true;
            }

            return false;
        }

        /// <summary>
        /// Выбор команды для исполнения
        /// </summary>
        /// <param name="handled">Список обработанных команд</param>
        /// <returns>Команда</returns>
        private static Command GetCommandForExecute(List<Command> handled)
        {
            // OrderBy on an enum sorts by its underlying numeric value, so lower-valued commands
            // run first regardless of when they were queued.
            var commands = CommandController.GetCommands().OrderBy(x => x).ToList();
            foreach (var command in commands)
            {
                if (handled.Contains(command) == false)
                {
                    return command;
                }
            }

            // Reached only if the queue changed between the existence check and this selection.
            throw new Exception("Нет комманды для выполнения");
        }        
    }
}
