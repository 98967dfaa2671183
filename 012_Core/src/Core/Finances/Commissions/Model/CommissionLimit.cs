namespace Core.Finances.Commissions.Model
{
	/// <summary>
	/// Модель для комиссионных ограничений на валидаторе(уже после сканирования купюры: не снимается комиссия/снимается комиссия).
	/// </summary>
	class CommissionLimit
	{
		/// <summary>
		/// Нет комиссионных ограничений или новых данных для обновления. Тогда работаем по старым.
		/// </summary>
		public bool NoCommission { get; private set; }

		/// <summary>
		/// Комиссионный профиль для минимума.
		/// </summary>
		public CommissionRow Minimum { get; private set; }

		/// <summary>
		/// Комиссионный профиль для максимума.
		/// </summary>
		public CommissionRow Maximum { get; private set; }

		/// <summary>
		/// The constructor is private, so instances come only from the factory methods below.
		/// </summary>
		private CommissionLimit()
		{

		}

		public static CommissionLimit CreateNoCommission()
		{
			return new CommissionLimit { NoCommission = true };
		}

		public static CommissionLimit CreateMinimum(decimal minimumPercent, decimal? minimumFixed)
		{
			// The row runs all day, 00:00 to 23:59:59, for amounts 1 to 15000. It has no fixed
			// part and sets only the minimum cap.
			var profile = new ProfileRow(0, 0, 0, 23, 59, 1, 15000, minimumPercent, 0, minimumFixed, null); // Сейчас профиль ограничений работает с 1 до 15000
			var subprofile = new Profile(0, null);
			subprofile.AddProfileRow(profile);
			// The provider id is empty and the fixed commission is zero; the calculator reads only
			// the profile.
			var minFixed = new CommissionRow(string.Empty, 0) { Profile = subprofile}; // Пустой профиль ограничений
			return new CommissionLimit { Minimum = minFixed };
		}

		public static CommissionLimit CreateMaximum(decimal maximumPercent, decimal? maximumFixed)
		{
			// This is the same row as the minimum, but only the maximum cap is set.
			var profile = new ProfileRow(0, 0, 0, 23, 59, 1, 15000, maximumPercent, 0, null, maximumFixed); // Сейчас профиль ограничений работает с 1 до 15000
			var subprofile = new Profile(0, null);
			subprofile.AddProfileRow(profile);
			var maxFixed = new CommissionRow(string.Empty, 0) { Profile = subprofile }; // Пустой профиль ограничений
			return new CommissionLimit { Maximum = maxFixed };
		}

		public static CommissionLimit CreateMinimumAndMaximum(decimal minimumPercent, decimal? minimumFixed, decimal maximumPercent, decimal? maximumFixed)
		{
			var minModel = CreateMinimum(minimumPercent, minimumFixed);
			var maxMode = CreateMaximum(maximumPercent, maximumFixed);
			// Each factory builds one row, and this keeps one from each; NoCommission stays false.
			return new CommissionLimit { Minimum = minModel.Minimum, Maximum = maxMode.Maximum };
		}
	}
}
