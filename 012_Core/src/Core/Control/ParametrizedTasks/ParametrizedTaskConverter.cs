namespace Core.Control.ParametrizedTasks
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Конвертер команд
    /// </summary>
    public static class ParametrizedTaskConverter
    {
        /// <summary>
        /// Список привязанных команд
        /// </summary>
        private static Dictionary<long, ParametrizedTask> Binding { get; set; }
        
        /// <summary>
        /// Статический конструктор
        /// </summary>
        static ParametrizedTaskConverter()
        {
            Binding = new Dictionary<long, ParametrizedTask>();
            // Code 12 is the only supported task. Dictionary.Add throws on a repeated code, which
            // would fail the type initializer.
            Binding.Add(12, ParametrizedTask.ValidatorFirmwareUpdate);
        }

        /// <summary>
        /// Метод определяет поддерживается ли данная задача
        /// </summary>
        /// <param name="task">Задача</param>
        /// <returns>Флаг поддержки</returns>
        public static bool TaskIsSupported(long task)
        {
            return Binding.ContainsKey(task);
        }

        /// <summary>
        /// Метод конвертации числового типа в класс
        /// </summary>
        /// <param name="task">Код типа</param>
        /// <returns>Класс</returns>
        public static ParametrizedTask Convert(long task)
        {
            // Unknown codes throw ArgumentException, so call TaskIsSupported first for codes
            // received from outside.
            if (Binding.ContainsKey(task))
            {
                return Binding[task];
            }

            throw new ArgumentException("Данная команда не поддерживается");
        }
    }
}
