/*
 * Commission profile made of ProfileRow entries plus an optional coin commission percent.
 * ExecuteSubprofile returns the first row matching both amount and time, GetRanges derives
 * commission bounds per row for display, and GetPoints lists every row's amount bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Finances.Commissions.Model
{
	[Serializable]
	public class Profile
	{
		public IList<ProfileRow> ProfileRows { get; set; }
		public long Id { get; set; }
		public decimal? CoinCommissionPercent { get; set; }

		public Profile(long id, decimal? coinCommission)
		{
			ProfileRows = new List<ProfileRow>();
			Id = id;
			CoinCommissionPercent = coinCommission;
		}

		public ProfileRow ExecuteSubprofile(decimal amount, DateTime currentDate)
		{
			// Rows are scanned in list order, not by Order, so overlapping rows resolve to the
			// earliest added; no match gives null.
			foreach (var ProfileRow in ProfileRows)
			{
				if (ProfileRow.IsExecute(amount, currentDate))
				{
					return ProfileRow;
				}
			}

			return null;
		}

		public void AddProfileRow(ProfileRow row)
		{
			ProfileRows.Add(row);
		}

		/// <summary>
		/// Получить суммы для экрана согласно профелю.
		/// </summary>
		/// <returns></returns>
		public List<CompareRange> GetRanges()
		{
			var ranges = new List<CompareRange>();
			foreach (var ProfileRow in ProfileRows)
			{
				// по формуле На выходе = (Amount/100)*Процент + Фикс
				var from = ProfileRow.FromAmount/100*ProfileRow.PercentCommission + ProfileRow.FixedCommission;
				var to = ProfileRow.ToAmount/100*ProfileRow.PercentCommission + ProfileRow.FixedCommission;
				// Example: 100..1000 at 2% plus 5 gives 7..25; MinCommission 10 lifts from to 10,
				// and MaxCommission 20 cuts to down to 20.
				if(ProfileRow.MinCommission != null)
				{
					if (from < ProfileRow.MinCommission.Value)
					{
						from = ProfileRow.MinCommission.Value;
						if(to < from)
						{
							to = from;
						}
					}
				}
				if(ProfileRow.MaxCommission != null)
				{
					if (to > ProfileRow.MaxCommission.Value)
					{
						to = ProfileRow.MaxCommission.Value;
					}
				}
				ranges.Add(new CompareRange(ProfileRow.FromAmount, ProfileRow.ToAmount,from, to));
			}
			return ranges;
		}

		/// <summary>
		/// Получить все граничные суммы со всех профиле.
		/// </summary>
		/// <returns></returns>
		public List<decimal> GetPoints()
		{
			if(ProfileRows == null)
			{
				return new List<decimal>();
			}
			// Each row contributes its FromAmount then its ToAmount; shared bounds are not merged.
			return ProfileRows.SelectMany(row => new[] { row.FromAmount, row.ToAmount}).ToList();
		}
	}
}
