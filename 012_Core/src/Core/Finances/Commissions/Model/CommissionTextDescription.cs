/*
 * Commission text for display; the three-argument constructor also fills Ps with an amount range,
 * e.g. 1 and 15000 give "от 1 до 15000 р.", and sets PaymentSummExists.
 */
namespace Core.Finances.Commissions.Model
{
	public class CommissionTextDescription
	{
		public string Ps { get; private set; }
		public string Description { get; set; }
		public bool PaymentSummExists { get; private set; }

		public CommissionTextDescription(string text)
		{
			Description = text;
			PaymentSummExists = false;
		}

		public CommissionTextDescription(decimal from, decimal to, string text)
		{
			const string paymentCurency = "р.";
			PaymentSummExists = true;
			Description = text;
			Ps = string.Format("от {0:G5} до {1:G5} {2}", from, to, paymentCurency);
		}
	}
}
