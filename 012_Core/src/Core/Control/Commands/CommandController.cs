namespace Core.Control.Commands
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Контроллер команд
    /// </summary>
    public static class CommandController
    {
        /// <summary>
        /// Список комманд
        /// </summary>
        private static List<Command> Commands { get; set; }

        /// <summary>
        /// Статический конструктор
        /// </summary>
        static CommandController()
        {
            Commands = new List<Command>();
        }

        /// <summary>
        /// Событие добавления команды
        /// </summary>
        public static event Action OnAddCommand;        

        /// <summary>
        /// Добавление команды
        /// </summary>
        /// <param name="command">Команда</param>
        public static void AddCommand(Command command)
        {
            // Duplicates are ignored, and OnAddCommand fires only when the list actually grew.
            if (Commands.Contains(command) == false)
            {
                Commands.Add(command);
                if (OnAddCommand != null)
                {
                    OnAddCommand();
                }
            }
        }

        /// <summary>
        /// Добавление команд из контейнера
        /// </summary>
        /// <param name="commands">Набор комманд</param>
        public static void AddCommands(params Command[] commands)
        {
            // A null or empty array does nothing and raises no event.
            if (commands == null || commands.Length == 0) return;

            // exist records whether any command was new. The event is raised once per batch, not
            // once per command, and not at all when every command was already queued.
            var exist = false;
            foreach (var command in commands)
            {
                if (Commands.Contains(command) == false)
                {
                    Commands.Add(command);
                    exist = true;
                }
            }

            if (OnAddCommand != null && exist == true)
            {
                OnAddCommand();
            }
        }

        /// <summary>
        /// Сброс команды.
        /// </summary>
        /// <param name="command">Команда</param>
        public static void ClearCommand(Command command)
        {
            // Clearing a command that is not queued does nothing. No event is raised on removal.
            if (Commands.Contains(command) == true)
            {
                Commands.Remove(command);
            }
        }

        /// <summary>
        /// Метод определяет есть ли команды для выполнения
        /// </summary>
        /// <returns>Флаг наличия</returns>
        public static bool CommandsIsExist
        {
            get
            {
                return Commands.Count != 0;
            }
        }

        /// <summary>
        /// Метод возвращает набор комманд для выполнения
        /// </summary>
        /// <returns>Набор комманд</returns>
        public static List<Command> GetCommands()
        {
            // Returns the live list, not a copy. Callers see later additions and removals, and
            // changing the returned list changes the queue itself.
            return Commands;
        }
    }
}
