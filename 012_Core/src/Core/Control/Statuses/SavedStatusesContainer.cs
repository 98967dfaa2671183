using System;
using System.Collections.Generic;

namespace Core.Control.Statuses
{
	/// <summary>
	/// Контейнер для сохраненных статусов.
	/// </summary>
	[Serializable]
	public class SavedStatusesContainer
	{
		/// <summary>
		/// Список статусов
		/// </summary>
		public List<StatusEnum> SavedStatuses { get; set; }

		/// <summary>
		/// Ид терминала
		/// </summary>
		public int TerminalId { get; set; }
	}
}
