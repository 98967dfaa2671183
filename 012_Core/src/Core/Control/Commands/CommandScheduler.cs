namespace Core.Control.Commands
{
    using System;
    using System.Collections.Generic;
    using Core.Store;
    using Helpers.Tracing;

    /// <summary>
    /// Класс регистрирует запросы на выполнения команд колекцией клиентского терминала по определенному регламенту.
    /// Регистрация производиться каждые ScheduleInterval миллисекунд
    /// </summary>
    public static class CommandScheduler
    {
        /// <summary>
        /// Флаг рассылки команд
        /// </summary>
        private static bool IsExecuting { get; set; }

        /// <summary>
        /// Объект синхронизации
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Таймер
        /// </summary>
        private static System.Threading.Timer ExecutorTimer { get; set; }

        /// <summary>
        /// Привязка функций и расписаний
        /// </summary>
        private static Dictionary<Command, Schedule> Binding { get; set; }

        /// <summary>
        /// Метод инициализации класса
        /// </summary>
        /// <param name="binding">Привязка команд к расписаниям</param>
        public static void Initialize(Dictionary<Command, Schedule> binding)
        {
            // First check runs two minutes after Initialize, then every 20 seconds. Binding is
            // assigned after the timer starts; a tick before that would throw and be logged.
            ExecutorTimer = new System.Threading.Timer(Execute, null, 120000, 20000);
            Binding = binding;
        }        

        /// <summary>
        /// Регистрация команд по расписанию
        /// </summary>
        /// <param name="state">Состояние таймера</param>
        private static void Execute(object state)
        {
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
                if (Binding == null) throw new Exception("CommandScheduler not Initialize");
                foreach (var command in Binding.Keys)
                {
                    var schedule = Binding[command];
                    // A null LastCheckUpTime means the command was never checked, so every command
                    // is due on the first tick. Because checks happen every 20 seconds, a command
                    // with a one-minute Interval is queued 60 to 80 seconds after its previous
                    // check.
                    if (schedule.LastCheckUpTime == null || DateTime.Now.Subtract((DateTime)schedule.LastCheckUpTime) > schedule.Interval)
                    {
                        // The time is stamped before Function runs, so a false or throwing
                        // Function still waits a full Interval before the next try.
                        schedule.SetLastCheckUpTime();
                        // A null Function means the command is queued whenever it is due.
                        if (schedule.Function == null || schedule.Function())
                        {
                            CommandController.AddCommand(command);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // An exception skips the remaining commands for this tick. It is logged at
                // INFORMATION level only.
                Logs.Trace("CommandScheduler.Execute()", exp, TraceCategoryEnum.INFORMATION);
            }
            finally
            {
                IsExecuting = false;
            }
        }
    }
}
