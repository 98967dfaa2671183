/*
 * Builds the printable text of lottery receipts, fiscal and non-fiscal, as lines carrying light
 * markup tags such as <hr />, <center>, <b> and <space>, which the payment flow later hands to
 * PrintFragmentUtility.ParseText. Both public methods first store the given field dictionary in
 * Fields, then read every value through GetFieldValue, which turns a missing dictionary or key
 * into an empty string, so absent data prints as a blank rather than throwing. The provider id
 * picks which operation label, extra agent block, item description and payment-type lines appear.
 * Each call builds a fresh StringBuilder, but Fields keeps the last dictionary passed.
 */
namespace ZenneTro.UI.Advert.NormeVo.Helpers
{
	using GUIModel.Model.ProviderModel;

	using global::Helpers.Converters;

	using Core.Checks.Settings;

	using System;
	using System.Collections.Generic;
	using System.Text;
	
	/// <summary>
	/// Чеки для зонтика
	/// </summary>
	public class LotteryCheck
	{
		#region Properties

		/// <summary>
		/// туда сыпется нарезанный чек
		/// </summary>
		private StringBuilder sb { get; set; }

		/// <summary>
		/// Словарь полей и их значений
		/// </summary>
		protected Dictionary<ReceiptField, string> Fields { get; set; }

		#endregion

		#region Public methods

		/// <summary>
		/// Lookup used by every line of both receipts: null Fields or an absent key yields
		/// string.Empty instead of an exception, so a receipt with missing fields still renders
		/// with empty values.
		/// </summary>
		protected virtual string GetFieldValue(ReceiptField field)
		{
			if (this.Fields != null && this.Fields.ContainsKey(field))
			{
				return this.Fields[field];
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Получить текст фискального чека
		/// </summary>
		/// <param name="fields"> Поля</param>
		/// <param name="provider">Поставщик</param>
		/// <returns></returns>
		public string GetFiscalReceiptText(Dictionary<ReceiptField, string> fields, Provider provider)
		{
			StringBuilder sb = new StringBuilder();
			// Must be set before any GetFieldValue call, since every line below reads through it;
			// the dictionary stays referenced after the method returns.
			this.Fields = fields;

			sb.AppendLine(@"<hr />");
			sb.AppendLine(string.Format(@"<center><h2>{0}</h2></center>", "Кассовый чек"));
			sb.AppendLine(@"<hr />");
			sb.AppendLine(string.Format(@"<b><center>{0}</center></b>", this.GetFieldValue(ReceiptField.Performer)));
			sb.AppendLine(string.Format(@"<center>{0}</center>", this.GetFieldValue(ReceiptField.Address)));
			
			// Operation sign line: ids 4050d, 4050x and 4540b print ПРИХОД, 4050e and 4050c print
			// РАСХОД, and any other id prints no operation line at all.
			switch (provider.ProviderId)
			{ 
				case "4050d":
				case "4050x":
				case "4540b":
				{
					sb.AppendLine(string.Format(@"ПРИХОД <space><b>{0}</b>", this.GetFieldValue(ReceiptField.DateTime)));
					break;
				}
				case "4050e":
				case "4050c":
				{
					sb.AppendLine(string.Format(@"РАСХОД <space><b>{0}</b>", this.GetFieldValue(ReceiptField.DateTime)));
					break;
				}
			}
			
			sb.AppendLine(string.Format(@"ИНН <space><b>{0}</b>", this.GetFieldValue(ReceiptField.PerformerITN)));
			sb.AppendLine(string.Format(@"РН ККТ <space><b>{0}</b>", this.GetFieldValue(ReceiptField.RegistrationNumber)));
			sb.AppendLine(string.Format(@"ФН <space><b>{0}</b>", this.GetFieldValue(ReceiptField.FiscalStorage)));
			sb.AppendLine(string.Format(@"СМЕНА <space><b>{0}</b>", this.GetFieldValue(ReceiptField.SessionNumber)));
			sb.AppendLine(string.Format(@"ЧЕК <space><b>{0}</b>", this.GetFieldValue(ReceiptField.CheckNumber)));
			sb.AppendLine(string.Format(@"МЕСТО РАСЧЕТОВ <space><b>{0}</b>", this.GetFieldValue(ReceiptField.Place)));
			sb.AppendLine(string.Format(@"АВТОМАТ <space><b>{0}</b>", this.GetFieldValue(ReceiptField.Automat)));
			sb.AppendLine(@"САЙТ ФНС <space><b>www.nalog.ru</b>");
			// Only provider 4050e adds the payment-agent block with the agent field and fixed
			// contact and operator details.
			if (provider.ProviderId == "4050e")
			{
				sb.AppendLine(string.Format(@"<right><b>{0}</b></right>", this.GetFieldValue(ReceiptField.Agent)));
				sb.AppendLine(string.Format(@"ТЛФ. ПЛ. АГЕНТА <space><b>{0}</b>", "88000000001"));
				sb.AppendLine(string.Format(@"ТЛФ. ПОСТ <space><b>{0}</b>", "8(800)0000-001"));
				sb.AppendLine(string.Format(@"ТЛФ. ОП. ПР. ПЛАТЕЖА <space><b>{0}</b>", "88000000002"));
				sb.AppendLine(string.Format(@"ОП. АГЕНТА <space><b>{0}</b>", "Прием наличных денежных средств"));
				sb.AppendLine(string.Format(@"ОПЕРАТОР ПЕРЕВОДА <space><b>{0}</b>", "АО \"ПРИМЕР\""));
				sb.AppendLine(string.Format(@"ИНН ОП. ПЕРЕВОДА <space><b>{0}</b>", "0000000000"));
				sb.AppendLine(string.Format(@"ТЛФ. ОП. ПЕРЕВОДА <space><b>{0}</b>", "88000000002"));
				sb.AppendLine(string.Format(@"АДР. ОП. ПЕРЕВОДА <space><b>{0}</b>", "г.Город, ул.Примерная, д.1"));
			}

			sb.AppendLine(@"<hr />");
			// The item name comes from the provider's legal name when Requisites exist, otherwise
			// from the Provider receipt field.
			sb.AppendLine(string.Format(@"01. {0}", provider.Requisites != null ? provider.Requisites.LegalName : this.GetFieldValue(ReceiptField.Provider)));
			// Quantity is fixed at 1.000, and the Sum field is shown as both unit price and line
			// total after its currency marker is removed.
			sb.AppendLine(string.Format(@"<b>1.000 * {0}<space>={0}</b>", this.GetFieldValue(ReceiptField.Sum).Replace("р.", string.Empty)));

			// The payment-type line is built in the switch below but appended only after the
			// total; ids not listed there leave it empty, which prints an empty line.
			string paymentType = string.Empty;
			switch (provider.ProviderId)
			{
				case "4050d":
				case "4050x":
				{
					var cash = this.GetFieldValue(ReceiptField.SumCash);
					var cashless = this.GetFieldValue(ReceiptField.SumCashless);
					// For 4050d and 4050x: when neither a cash nor a cashless split is given, the
					// whole SumAll is treated as cash; otherwise each non-empty part gets its own
					// line. Example: cash "60 р." and cashless "40 р." give a НАЛИЧНЫМИ =60 line
					// followed by a БЕЗНАЛИЧНЫМИ =40 line.
					if (string.IsNullOrEmpty(cash) && string.IsNullOrEmpty(cashless))
					{
						paymentType = string.Format(@"НАЛИЧНЫМИ<space><b>={0}</b>", this.GetFieldValue(ReceiptField.SumAll).Replace(" р.", string.Empty));
					}
					else
					{
						if (!string.IsNullOrEmpty(cash))
						{
							paymentType = string.Format(@"НАЛИЧНЫМИ<space><b>={0}</b>", cash.Replace(" р.", string.Empty));
						}

						if (!string.IsNullOrEmpty(cashless))
						{
							if (string.IsNullOrEmpty(paymentType))
							{
								paymentType = string.Format(@"БЕЗНАЛИЧНЫМИ<space><b>={0}</b>", cashless.Replace(" р.", string.Empty));
							}
							else
							{
								// Joining with Environment.NewLine keeps both payment kinds inside
								// the single paymentType string, so the later AppendLine writes
								// them as two lines.
								paymentType += Environment.NewLine + string.Format(@"БЕЗНАЛИЧНЫМИ<space><b>={0}</b>", cashless.Replace(" р.", string.Empty));
							}
						}
					}

					sb.AppendLine("Услуга");
					sb.AppendLine("Аванс");
					break;
				}
				// The remaining ids always report the full SumAll under one payment kind and use
				// their own subject and settlement wording.
				case "4050e":
				{
					paymentType = string.Format(@"БЕЗНАЛИЧНЫМИ<space><b>={0}</b>", this.GetFieldValue(ReceiptField.SumAll).Replace(" р.", string.Empty));
					sb.AppendLine("Услуга");
					sb.AppendLine("Полный расчет");
					break;
				}
				case "4050c":
				{
					paymentType = string.Format(@"БЕЗНАЛИЧНЫМИ<space><b>={0}</b>", this.GetFieldValue(ReceiptField.SumAll).Replace(" р.", string.Empty));
					sb.AppendLine("Выигрыш лотереи");
					sb.AppendLine("Полный расчет");
					break;
				}
				case "4540b":
				{
					paymentType = string.Format(@"ПРЕДВАРИТЕЛЬНАЯ ОПЛАТА (АВАНС)<space><b>={0}</b>", this.GetFieldValue(ReceiptField.SumAll).Replace(" р.", string.Empty));
					sb.AppendLine("Ставка лотереи");
					sb.AppendLine("Полный расчет");
					break;
				}
			}

			// The agent-fee item is printed only when the commission, parsed after dropping " р.",
			// is non-zero.
			if (DecimalParser.Parse(this.GetFieldValue(ReceiptField.Commission).Replace(" р.", string.Empty)) != 0)
			{
				sb.AppendLine(@"02. Агентское вознаграждение");
				sb.AppendLine(string.Format(@"<b>1.000 * {0}<space>={0}</b>", this.GetFieldValue(ReceiptField.Commission).Replace("р.", string.Empty)));
				sb.AppendLine(@"АВ");
			}

			sb.AppendLine(string.Format(@"<b>Телефон лотереи<space>+7 499 27-027-27</b>", this.GetFieldValue(ReceiptField.Sum).Replace("р.", string.Empty)));
			sb.AppendLine(string.Format(@"<b>Сайт лотереи<space>www.normevo.ru</b>", this.GetFieldValue(ReceiptField.Sum).Replace("р.", string.Empty)));
			sb.AppendLine(@"<hr />");
			// The total, payment kind and amount without VAT all come from SumAll with the " р."
			// suffix removed; e.g. "150.00 р." prints as =150.00.
			sb.AppendLine(string.Format(@"<w2><h2>ИТОГ<space>={0}</h2></w2>", this.GetFieldValue(ReceiptField.SumAll).Replace(" р.", string.Empty)));
			sb.AppendLine(paymentType);
			sb.AppendLine(string.Format(@"СУММА БЕЗ НДС<space><b>={0}</b>", this.GetFieldValue(ReceiptField.SumAll).Replace(" р.", string.Empty)));
			sb.AppendLine(string.Format(@"СНО<space><b>{0}</b>", this.GetFieldValue(ReceiptField.TaxSystem)));
			sb.AppendLine(string.Format(@"ФД<space><b>{0}</b>", this.GetFieldValue(ReceiptField.FiscalDocument)));
			sb.AppendLine(string.Format(@"ФП<space><b>{0}</b>", this.GetFieldValue(ReceiptField.FiscalSign)));
			sb.AppendLine(@"<hr />");
			sb.AppendLine(string.Format(@"Номер счета: {0}", this.GetFieldValue(ReceiptField.Account)));
			sb.AppendLine(string.Format(@"Номер транзакции: {0}", this.GetFieldValue(ReceiptField.Transaction)));
			sb.AppendLine(string.Format(@"Служба поддержки: {0}", this.GetFieldValue(ReceiptField.Support)));
			sb.AppendLine(@"<hr />");
			sb.AppendLine(@"Покупайте билеты лотереи СТОЛОТО в наших автоматах!");
			return sb.ToString();
		}

		/// <summary>
		/// Получить текст нефискального чека
		/// </summary>
		/// <param name="fields">Поля чека</param>
		/// <param name="provider">Поставщик</param>
		/// <returns></returns>
		public string GetReceiptText(Dictionary<ReceiptField, string> fields, Provider provider)
		{
			StringBuilder sb = new StringBuilder();
			// Non-fiscal slip: same Fields handling as the fiscal receipt, but plain labelled
			// lines with no operation sign, fiscal tags or agent block.
			this.Fields = fields;

			sb.AppendLine(string.Format(@"<center>*** {0} ***</center>", this.GetFieldValue(ReceiptField.BrandName)));
			sb.AppendLine(string.Format(@"{0}", this.GetFieldValue(ReceiptField.Performer)));
			sb.AppendLine(string.Format(@"ИНН: {0}", this.GetFieldValue(ReceiptField.PerformerITN)));
			sb.AppendLine(@"<hr />");
			sb.AppendLine(string.Format(@"Адрес: {0}", this.GetFieldValue(ReceiptField.Address)));
			sb.AppendLine(string.Format(@"Служба поддержки: {0}", this.GetFieldValue(ReceiptField.Support)));
			sb.AppendLine(@"<hr />");
			sb.AppendLine(string.Format(@"Номер счета: {0}", this.GetFieldValue(ReceiptField.Account)));
			sb.AppendLine(string.Format(@"Номер транзакции: {0}", this.GetFieldValue(ReceiptField.Transaction)));
			sb.AppendLine(string.Format(@"Номер терминала: {0}", this.GetFieldValue(ReceiptField.Terminal)));
			// Date and time are separate fields joined with one space; if both are missing, the
			// line ends with just that space.
			sb.AppendLine(string.Format(@"Дата/время: {0} {1}", this.GetFieldValue(ReceiptField.Date), this.GetFieldValue(ReceiptField.Time)));
			
			// Id 4050f gets a cash-out message stating the amount dispensed; every other id gets
			// the payment, credited amount, commission and provider breakdown.
			if (provider.ProviderId == "4050f")
			{
				sb.AppendLine(@"<hr />");
				sb.AppendLine(string.Format("Автомат успешно выдал денежные средства на сумму {0} Не забудьте забрать Ваши деньги.", this.GetFieldValue(ReceiptField.SumAll)));
			}
			else
			{
				sb.AppendLine(string.Format(@"Сумма платежа: {0}", this.GetFieldValue(ReceiptField.SumAll)));
				sb.AppendLine(string.Format(@"К зачислению: {0}", this.GetFieldValue(ReceiptField.Sum)));
				sb.AppendLine(string.Format(@"Комиссия системы: {0}", this.GetFieldValue(ReceiptField.Commission)));
				sb.AppendLine(string.Format(@"Поставщик услуг: {0}", this.GetFieldValue(ReceiptField.Provider)));
				sb.AppendLine(@"<hr />");
				sb.AppendLine(@"Сохраняйте квитанцию до зачисления средств на Ваш лицевой счет. Спасибо за пользование нашей системой.");
			}

			sb.AppendLine(@"<hr />");
			sb.AppendLine(string.Format(@"Подробная информация на {0}", this.GetFieldValue(ReceiptField.BrandSite)));
			sb.AppendLine(@"<hr />");
			sb.AppendLine(@"Покупайте билеты лотереи СТОЛОТО в наших автоматах!");
			return sb.ToString();
		}
		#endregion
	}
}
