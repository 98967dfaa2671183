/*
 * One commission rule: it applies to amounts from FromAmount to ToAmount inclusive within a daily
 * time window, charges a percentage plus a fixed sum clamped by an optional minimum and maximum,
 * and can work back from a credited amount to the amount to pay. Commission renders the rule as
 * Russian text, and CompareTo orders rows by Order.
 */
using System;

namespace Core.Finances.Commissions.Model
{
	[Serializable]
	public class ProfileRow : IComparable
	{
		public int Order { get; set; }
		public int FromHour { get; set; }
		public int FromMinutes { get; set; }
		public int ToHour { get; set; }
		public int ToMinutes { get; set; }
		public virtual decimal FixedCommission { get; set; }
		public virtual decimal PercentCommission { get; set; }
		public virtual decimal FromAmount { get; set; }
		public virtual decimal ToAmount { get; set; }
		public virtual decimal? MinCommission { get; set; }
		public virtual decimal? MaxCommission { get; set; }

		public ProfileRow(
			int order,
			int fromHour,
			int fromMinutes,
			int toHour,
			int toMinutes,
			decimal fromAmount,
			decimal toAmount,
			decimal percentCommission,
			decimal fixedCommission,
			decimal? minCommission,
			decimal? maxCommission)
		{
			Order = order;
			FromHour = fromHour;
			FromMinutes = fromMinutes;
			ToHour = toHour;
			ToMinutes = toMinutes;
			FromAmount = fromAmount;
			ToAmount = toAmount;
			FixedCommission = fixedCommission;
			PercentCommission = percentCommission;
			MinCommission = minCommission;
			MaxCommission = maxCommission;
		}

		public virtual bool IsExecute(decimal Amount, DateTime currentTime)
		{
			// The window is built on currentTime's date, from FromHour:FromMinutes:00 to
			// ToHour:ToMinutes:59; hours must be 0..23 and minutes 0..59 or DateTime throws, and a
			// window ending before it starts never matches.
			var fromTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, FromHour, FromMinutes, 0);
			var toTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, ToHour, ToMinutes, 59);
			return Amount >= FromAmount && Amount <= ToAmount && currentTime >= fromTime && currentTime <= toTime;
		}

		public virtual bool IsExecute(DateTime currentTime)
		{
			var fromTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, FromHour, FromMinutes, 0);
			var toTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, ToHour, ToMinutes, 59);
			return currentTime >= fromTime && currentTime <= toTime;
		}

		/// <summary>
		/// Сумма, которая снимется с купюры
		/// </summary>
		public virtual decimal GetCommission(decimal Amount)
		{
			// Example: 1000 at 2% plus 10 gives 30, and MinCommission 50 raises it to 50. The
			// maximum is applied last, so it wins if it is below the minimum.
			var profileValue = Amount/100*PercentCommission + FixedCommission;
			if (MinCommission != null && profileValue < MinCommission)
			{
				profileValue = (decimal) MinCommission;
			}
			if(MaxCommission != null && profileValue > MaxCommission)
			{
				profileValue = (decimal)MaxCommission;
			}

			return profileValue;
		}

		public virtual decimal GetAmountFrom(decimal amountTo)
		{
			var amountFrom = amountTo;

			//Чтобы не было деления на ноль или отрицатальное число
			var coff = 1 - PercentCommission/100;
			if (coff > 0)
			{
				amountFrom = amountTo/coff;
				amountFrom = Math.Round(amountFrom, 2); // округление
			}

			amountFrom = amountFrom + FixedCommission;

			// The clamp works on the total commission: with MinCommission 30, the 20 above becomes
			// 30 and the method returns 1010.
			var commissionSum = amountFrom - amountTo;
			if (MinCommission != null && commissionSum < MinCommission)
			{
				commissionSum = (decimal)MinCommission;
			}
			if (MaxCommission != null && commissionSum > MaxCommission)
			{
				commissionSum = (decimal)MaxCommission;
			}

			return amountTo + commissionSum;
		}

		public virtual string Commission(string firstWord)
		{
			var text = firstWord;
			var currency = " р.";
			if (PercentCommission == 0 && FixedCommission != 0)
			{
				text += FixedCommission + currency;
			}
			else if (PercentCommission != 0 && FixedCommission == 0)
			{
				text += string.Format("{0:G5}%", PercentCommission);
			}
			else if (PercentCommission != 0 && FixedCommission != 0)
			{
				text += string.Format("{0:G5}%", PercentCommission) + " + " + string.Format("{0:G5}", FixedCommission) +
				        currency;
			}
			else
			{
				// With neither a percent nor a fixed sum, the text is replaced outright, dropping
				// firstWord; the min and max clauses may still follow.
				text = "не взимается";
			}

			if (MinCommission != null)
			{
				text += ", но не менее " + string.Format("{0:G5}", MinCommission) + currency;
			}

			if (MaxCommission != null)
			{
				if (MinCommission != null)
				{
					text += " и не более " + string.Format("{0:G5}", MaxCommission) + currency;
				}
				else
				{
					text += ", но не более " + string.Format("{0:G5}", MaxCommission) + currency;
				}
			}

			return text;
		}



		/// <summary>
		/// Lower Order sorts first; equal orders compare as 0.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			if (obj is ProfileRow)
			{
				var lhs = (ProfileRow)obj;
				if (Order > lhs.Order)
				{
					return 1;
				}
				if (Order < lhs.Order)
				{
					return -1;
				}

				return 0;
			}

			return 0;
		}
	}
}
