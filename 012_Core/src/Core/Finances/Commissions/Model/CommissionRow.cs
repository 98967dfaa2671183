/*
 * Links a provider id to a commission; CommissionCalculator treats FixedCommission as a percentage
 * when Profile is null or matches nothing.
 */
using System;

namespace Core.Finances.Commissions.Model
{
	[Serializable]
	public class CommissionRow
	{
		public virtual string ProviderId { get; set; }
		public virtual decimal FixedCommission { get; set; }
		public virtual Profile Profile { get; set; }

		public CommissionRow(string providerId, decimal fixedCommission)
		{
			ProviderId = providerId;
			FixedCommission = fixedCommission;
		}
	}
}
