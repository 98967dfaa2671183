/*
 * Pairs a payment amount range with its commission range; ToString shows both with two decimals,
 * e.g. "[100.00;1000.00]->[10.00;20.00]" with the current culture's separator.
 */
namespace Core.Finances.Commissions.Model
{
	public class CompareRange
	{
		public decimal From { get; private set; }
		public decimal To { get; private set; }
		public decimal ResultFrom { get; set; }
		public decimal ResultTo { get; set; }

		public CompareRange(decimal from, decimal to, decimal resultFrom, decimal resultTo)
		{
			From = from;
			To = to;
			ResultFrom = resultFrom;
			ResultTo = resultTo;
		}

		public override string ToString()
		{
			return string.Format("[{0:F2};{1:F2}]->[{2:F2};{3:F2}]", From, To, ResultFrom, ResultTo);
		}
	}
}
