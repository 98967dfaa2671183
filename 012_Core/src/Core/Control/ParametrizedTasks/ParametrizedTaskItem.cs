/*
 * Holds one parameterized task together with its own copy of the parameters passed in.
 */
namespace Core.Control.ParametrizedTasks
{
    using System.Collections.Generic;

    /// <summary>
    /// Класс элемента параметризованной команды
    /// </summary>
    public class ParametrizedTaskItem
    {
        /// <summary>
        /// Команда
        /// </summary>
        public ParametrizedTask Task { get; private set; }

        /// <summary>
        /// Параметры
        /// </summary>
        public Dictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="task">Команда</param>
        /// <param name="parameters">Параметры</param>
        public ParametrizedTaskItem(ParametrizedTask task, Dictionary<string, string> parameters)
        {
            this.Task = task;
            // A fresh dictionary is always created, so Parameters is never null, even when null is
            // passed in. The copy uses the default string comparer, so key comparison can differ
            // from the source dictionary's comparer.
            this.Parameters = new Dictionary<string, string>();
            if (parameters != null)
            {
                foreach (var key in parameters.Keys)
                {
                    // The entries are copied one by one, so later changes to the caller's
                    // dictionary do not reach this item.
                    this.Parameters.Add(key, parameters[key]);
                }
            }
        }
    }
}
