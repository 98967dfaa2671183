using System.Linq;

namespace Helpers.Checkers
{
	/// <summary>
	/// Проверка банковских реквизитов: БИК, ИНН, расчетный счет
	/// </summary>
	public static class BankPaymentDetailsChecker
	{
		/// <summary>
		/// Счета физических лиц (текущие и вклады): перевод на них по свободным реквизитам не принимается
		/// </summary>
		private static readonly string[] PrivatePersonAccounts = { "40817", "40820", "423", "426" };

		/// <summary>
		/// БИК: 9 цифр, код России "04" в начале
		/// </summary>
		public static bool CheckBIC(string bic)
		{
			return InputChecker.IsOnlyDigits(bic) && bic.Length == 9 && bic.StartsWith("04");
		}

		/// <summary>
		/// ИНН: 10 цифр (организация) или 12 цифр (физическое лицо) с верными контрольными цифрами
		/// </summary>
		public static bool CheckITN(string itn)
		{
			if (!InputChecker.IsOnlyDigits(itn))
				return false;
			if (itn.Length == 10)
				return CheckDigit(itn, new[] { 2, 4, 10, 3, 5, 9, 4, 6, 8 });
			return itn.Length == 12
				&& CheckDigit(itn, new[] { 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 })
				&& CheckDigit(itn, new[] { 3, 7, 2, 4, 10, 3, 5, 9, 4, 6, 8 });
		}

		/// <summary>
		/// Расчетный счет: 20 цифр
		/// </summary>
		public static bool CheckAccount(string account)
		{
			return InputChecker.IsOnlyDigits(account) && account.Length == 20;
		}

		/// <summary>
		/// Расчетный счет для перевода по свободным реквизитам: не счет физического лица
		/// </summary>
		public static bool CheckAccountFreeReq(string account)
		{
			return CheckAccount(account) && !PrivatePersonAccounts.Any(account.StartsWith);
		}

		/// <summary>
		/// Контрольная цифра ИНН стоит сразу за взвешенными цифрами
		/// </summary>
		private static bool CheckDigit(string itn, int[] weights)
		{
			int sum = weights.Select((w, i) => w * (itn[i] - '0')).Sum();
			return sum % 11 % 10 == itn[weights.Length] - '0';
		}
	}
}
