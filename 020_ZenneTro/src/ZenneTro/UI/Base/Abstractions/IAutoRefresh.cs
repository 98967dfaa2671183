namespace ZenneTro.UI.Base.Abstractions
{
    /// <summary>
    /// Интерфейс для реализации "проверки по таймеру" страницы
    /// </summary>
	interface IAutoRefresh
	{
        /// <summary>
        /// Время, которое страница находилась на экране
        /// </summary>
		int TimeOnPage { get; }

        /// <summary>
        /// Обработать проверку страницы
        /// </summary>
		void Handle();

        /// <summary>
        /// Можно обновлять страницу
        /// </summary>
		bool MayBeRefresh { get; }

        /// <summary>
        /// Время "жизни" страницы вышло и её нужно обновить
        /// </summary>
		bool TimedOut { get; }
	}
}
