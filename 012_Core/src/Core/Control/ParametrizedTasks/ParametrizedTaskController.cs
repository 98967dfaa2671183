namespace Core.Control.ParametrizedTasks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Remoting.Contexts;

    /// <summary>
    /// Контроллер параметризованных команд терминала
    /// </summary>
    [Synchronization]
    public static class ParametrizedTaskController
    {
        /// <summary>
        /// Список задач
        /// </summary>
        private static List<ParametrizedTaskItem> Tasks { get; set; }

        /// <summary>
        /// Событие при добавлении задачи
        /// </summary>
        public static event Action<ParametrizedTask> OnAddTask;

        /// <summary>
        /// Статический конструктор
        /// </summary>
        static ParametrizedTaskController()
        {
            Tasks = new List<ParametrizedTaskItem>();
        }

        /// <summary>
        /// Добавление задачи
        /// </summary>
        /// <param name="item">Данные задачи</param>
        public static void AddTask(ParametrizedTaskItem item)
        {
            // Only one item per task type is kept. A second AddTask for the same task is ignored
            // even with different parameters, until ClearTask removes the first.
            if (Tasks.Count(x => x.Task == item.Task) == 0)
            {
                lock (Tasks)
                {
                    Tasks.Add(item);
                    // OnAddTask is raised while the Tasks lock is held, so handlers finish before
                    // other adds or clears that take the lock can proceed.
                    if (OnAddTask != null)
                    {
                        OnAddTask(item.Task);
                    }
                }
            }
        }

        /// <summary>
        /// Получение задачи по типу
        /// </summary>
        /// <param name="task">Тип задачи</param>
        /// <returns>Данные задачи</returns>
        public static ParametrizedTaskItem GetTask(ParametrizedTask task)
        {
            // Returns null when the task is not queued.
            return Tasks.FirstOrDefault(x => x.Task == task);
        }

        /// <summary>
        /// Сброс задачи
        /// </summary>
        /// <param name="task">Задача</param>
        public static void ClearTask(ParametrizedTask task)
        {
            // Removes only the first item for the task; AddTask keeps at most one per task anyway.
            var currentTask = Tasks.FirstOrDefault(x => x.Task == task);
            if (currentTask != null)
            {
                lock (Tasks)
                {
                    Tasks.Remove(currentTask);
                }
            }
        }

        /// <summary>
        /// Метод определяет есть ли задача
        /// </summary>
        /// <param name="task">Задача</param>
        /// <returns>Присутствие задачи</returns>
        public static bool InTask(ParametrizedTask task)
        {
            return Tasks.Count(x => x.Task == task) != 0;
        }
    }
}
