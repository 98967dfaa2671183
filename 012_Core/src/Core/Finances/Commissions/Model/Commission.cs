/*
 * Holds a terminal's commission rows; HasProvider and GetRowByProviderId match ProviderId by
 * string equality, and GetRowByProviderId returns the first match or null when none exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Finances.Commissions.Model
{
	[Serializable]
	public class Commission
	{
		public IList<CommissionRow> Items { get; set; }
		public int TerminalId { get; set; }

		public Commission()
		{
			Items = new List<CommissionRow>();
		}

		public bool HasProvider(string providerId)
		{
			return Items.Count(x => x.ProviderId == providerId) != 0;
		}

		public CommissionRow GetRowByProviderId(string providerId)
		{
			return Items.FirstOrDefault(x => x.ProviderId == providerId);
		}
	}
}
