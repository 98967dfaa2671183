/*
 * Plain data holder for one payment's details, such as performer, terminal, transaction and
 * amounts; it has only auto-properties and no logic.
 */
using System;

namespace hardware.Common.Printers
{
	public class PrintContext
	{
		public string PerformerName { get; set; }

		public string PerformerTYN { get; set; }

		public string TerminalAddress { get; set; }

		public string ContactPhone { get; set; }

		public long TransactionNumber { get; set; }

		public long TerminalNumber { get; set; }

		public DateTime PaymentDate { get; set; }

		public decimal AmountAll { get; set; }

		public decimal Amount { get; set; }

		public decimal Commission { get; set; }

		public string ProviderName { get; set; }

		public string AccountNumber { get; set; }

		public string AdditionalInfo { get; set; }
	}
}
