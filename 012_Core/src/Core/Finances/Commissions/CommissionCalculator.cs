/*
 * Computes the credited amount after one CommissionRow's commission; the creation time picks any
 * time-dependent profile row.
 */
using System;
using Core.Finances.Commissions.Model;

namespace Core.Finances.Commissions
{
	class CommissionCalculator
	{
		private CommissionRow Commission { get; set; }
		private DateTime CurrentDate { get; set; }

		public CommissionCalculator(CommissionRow commission)
		{
			Commission = commission;
			CurrentDate = DateTime.Now;
		}

		public decimal GetAmountTo(decimal amountFrom, decimal coinSum)
		{
			var amountTo = amountFrom;
			if(Commission == null)
			{
				return amountTo;
			}

			if(Commission.Profile == null)
			{
				// Without a profile, FixedCommission is used as a percentage: 1000 with 3 gives
				// 1000 - 10*3 = 970.
				amountTo = amountFrom - ((amountFrom/100)*Commission.FixedCommission);
				amountTo = Math.Round(amountTo, 2);
			}
			else
			{
				var subProfile = Commission.Profile.ExecuteSubprofile(amountFrom, CurrentDate);
				if(subProfile != null)
				{
					amountTo = amountFrom - subProfile.GetCommission(amountFrom);
				}
				else
				{
					amountTo = amountFrom - ((amountFrom/100)*Commission.FixedCommission);
				}

				// Only with a profile, a coin commission of 0 to 100 percent is taken from
				// coinSum: 50 at 2 removes 1 more.
				if(coinSum != 0 && Commission.Profile.CoinCommissionPercent != null)
				{
					var coinCommission = Commission.Profile.CoinCommissionPercent.Value;
					if(coinCommission >= 0 && coinCommission <= 100.0M)
					{
						amountTo = amountTo - ((coinSum/100)*coinCommission);
					}
				}

				amountTo = Math.Round(amountTo, 2);
			}

			// A zero or negative result is replaced by the full amount.
			if(amountTo <= 0)
			{
				amountTo = amountFrom;
			}

			return amountTo;
		}
	}
}
