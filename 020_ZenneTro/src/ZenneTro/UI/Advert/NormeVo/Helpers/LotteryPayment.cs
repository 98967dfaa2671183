/*
 * Records one lottery payment: it signs a Payment, fiscalises it through the web service for
 * fiscal service ids, prints a receipt, then stores the payment and queues sending. Fiscal ids
 * fall through via goto into the 4050r case that saves the payment, as do the non-fiscal 4050g and
 * 4050f after printing a plain receipt. A fiscal-service failure does not stop the payment; its
 * positions are saved into App.ChecksForNormevo for a later retry. Whatever happens, Prepayment is
 * cleared and a logged-in player may be flagged for a balance refresh.
 */
namespace ZenneTro.UI.Advert.NormeVo.Helpers
{
	using Core.Finances.FiscalHistory;
	using ClientServer;
	using global::Helpers.Tracing;
	using global::Helpers.Crypto;

	using Core.Finances.Payments.Model;
	using Core.Finances.Payments;
	using Core.Control.Commands;
	using Core.Settings.Custom;
	using Core.Store;

	using GUIModel.Logic;
	using GUIModel.Model;
	using GUIModel.Model.ProviderModel;

	using hardware.Common.QRCode;
	using hardware.Common.Printers.Formatting;

	using Devices = ZenneTro.Hardware;
	using System;
	using System.Collections.Generic;
	using global::Helpers;
	using BellaTro.Static;
	using ui.advert.NormeVo.Helpers;

	/// <summary>
	/// ZONNTIK
	/// Зонтик для работы с приемом денег во время игры
	/// Хранит всю логику, связанную с этим процессом
	/// </summary>
	public class LotteryPayment
	{
		private App App;

		public LotteryPayment(App app)
		{
			this.App = app;
		}
		
		/// <summary>
		/// Добавить платеж
		/// </summary>
		/// <param name="service_id">код услуги</param>
		/// <param name="accountNumber">Номер счета</param>
		/// <param name="amountFrom">Сумма списания</param>
		/// <param name="amountTo">Сумма Зачисления</param>
		/// <param name="cashlessSum">Безналичная сумма</param>
		/// <param name="printCheck">Печатать Чек</param>
		/// <param name="check">Чек</param>
		/// <returns></returns>
		public bool AddPayment(string service_id, string accountNumber, decimal amountFrom, decimal amountTo, decimal cashlessSum, bool printCheck, out LotteryFiscalCheck check)
		{
			// check stays null unless the fiscal path gets far enough to build a
			// LotteryFiscalCheck.
			check = null;

			if (amountFrom <= 0 || amountFrom <= 0)
			{
				return false;
			}

			bool result = false;
			try
			{
				var provider = GUIModelWrapper.GetProviderById(service_id);
				long transactionId = this.App.GetPaymentTransactionId();

				string extData = string.Empty;
				// The cashless part travels in ExtData as "CashlessSum=<value>;", e.g.
				// "CashlessSum=40;", and is omitted when zero or negative.
				if (cashlessSum > 0)
				{
					extData = "CashlessSum=" + cashlessSum + ";";
				}

				var payment = new Payment
				{
					Account = accountNumber,
					Amount = amountTo,
					AmountAll = amountFrom,
					Comment = provider.UIElement.Label,
					ExtData = extData,
					PaymentDate = DateTime.Now,
					ProviderId = provider.Provider.ProviderId,
					TransactionId = transactionId
				};
				// The signature is taken only once all payment fields are filled in.
				payment.Signature = PaymentSigner.GetSignature(payment);

				switch (service_id)
				{
					case "4050d":
					case "4050x":
					case "4050e":
					case "4540b":
					case "4050c":
					{
						List<FiscalSubject2> fiscalSubject = new List<FiscalSubject2>();
						
						try
						{
							Func<long, long, List<FiscalSubject2>, string> func = this.App.WebService.SendCashregisterCheckNormevo;

							fiscalSubject.Add(new FiscalSubject2 { Name = payment.ProviderId, Sum = payment.Amount, Phone = payment.Account, CashlessSum = cashlessSum });

							// Anything charged above the credited sum is the agent fee and becomes
							// a second position; e.g. AmountAll 105 and Amount 100 give a fee
							// position of 5.
							if (payment.AmountAll > payment.Amount)
							{
								fiscalSubject.Add(new FiscalSubject2 { Name = "Агентское вознаграждение", Sum = (payment.AmountAll - payment.Amount), Phone = payment.Account});
							}

							// The web-service call runs through the delegate's BeginInvoke and is
							// waited on for at most 120 seconds; on timeout the last response is
							// cleared and a TimeoutException sends control to the retry-queue
							// catch below.
							IAsyncResult ar = func.BeginInvoke(this.App.AuthData.TerminalId, transactionId, fiscalSubject, null, null);

							// wait for completion
							if (ar.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(120), true))
							{
								this.App.FiscalServerLastResponse = func.EndInvoke(ar);
							}
							else
							{
								this.App.FiscalServerLastResponse = string.Empty;
								throw new TimeoutException("Fiscal server response timeout");
							}
							
							int extendedTagsVersion = 1;
							// Ids 4050c and 4050e ask GetQRCodeString for extended tag version 3;
							// all others use version 1.
							if (service_id == "4050c" || service_id == "4050e")
							{
								extendedTagsVersion = 3;
							}

							var receiptFields = this.App.GetReceiptFields(payment, provider);
							var lotteryReceipt 		= new LotteryCheck().GetFiscalReceiptText(receiptFields, provider.Provider);
							var printingFragments	= PrintFragmentUtility.ParseText(lotteryReceipt);
							var qrString			= this.App.GetQRCodeString(receiptFields, extendedTagsVersion);

							check = new LotteryFiscalCheck(provider.UIElement.Label, lotteryReceipt, qrString);

							FiscalHistoryWrapper.SaveFiscalHistoryPayment(transactionId, lotteryReceipt, qrString);

							// Clearing the list after the receipt is saved means a later exception
							// during printing setup is not queued again as an unsent check.
							fiscalSubject = null;
							// Printing starts only when requested and when the fiscal server
							// returned a non-empty answer; it is fired in the background and not
							// awaited.
							if (printCheck && !string.IsNullOrEmpty(this.App.FiscalServerLastResponse))
							{
								if (!string.IsNullOrEmpty(qrString))
								{
									IQrData qrData = QRCodePrintersFactory.GetQRData(qrString, this.App.PrinterSettings);									
									new Action<List<PrintFragment>, IQrData>(this.App.PrintByFragments).BeginInvoke(printingFragments, qrData, null, null);
								}
								else
								{
									new Action<List<PrintFragment>>(this.App.PrintByFragments).BeginInvoke(printingFragments, null, null);
									Logs.Trace("Ошибка получения строки QR-кода", TraceCategoryEnum.ERROR);
								}
							}
						}
						catch (Exception exc)
						{
							try
							{
								Logs.Trace("Ошибка при фискализации платежа СтоЛото. Добавляем платеж в БД, чтобы отправить позже.", exc, TraceCategoryEnum.CRASH);
								// Positions are copied into FiscalCheckPosition2 items keyed by
								// transaction id, and the whole ChecksForNormevo settings object
								// is then serialized through Serializer.
								if (fiscalSubject != null && fiscalSubject.Count > 0)
								{
									List<FiscalCheckPosition2> postionsList = new List<FiscalCheckPosition2>();

									foreach (var item in fiscalSubject)
									{
										postionsList.Add(new FiscalCheckPosition2{ 
											CashlessSum = item.CashlessSum,
											Name = item.Name, 
											Phone = item.Phone, 
											Sum = item.Sum
										});
									}

									this.App.ChecksForNormevo.Checks.Add(transactionId, postionsList);
									Serializer<ChecksForNormevoSettings>.Instance = this.App.ChecksForNormevo;
									Serializer<ChecksForNormevoSettings>.Serialize();
								}
							}
							catch (Exception ex)
							{
								Logs.Trace("App.LoadSettings().ChecksForNormevoSettings", ex, TraceCategoryEnum.ERROR);
							}
						}
						this.App.FiscalServerLastResponse = string.Empty;

						goto case "4050r";
					}
					case "4050g":
					case "4050f":
					{
						var receiptFields	= this.App.GetReceiptFields(payment, provider);
						var receipt			= new LotteryCheck().GetReceiptText(receiptFields, provider.Provider);
						var printingFragments = PrintFragmentUtility.ParseText(receipt);

						new Action<List<PrintFragment>>(this.App.PrintByFragments).BeginInvoke(printingFragments, null, null);

						goto case "4050r";
					}
					case "4050r":
					{
						PaymentBaseWrapper.AddPaymentToBase(payment);
						// Only 4050x payments are marked as sent immediately after being stored.
						if (payment.ProviderId == "4050x")
						{
							PaymentBaseWrapper.MarkAsSendPayments(new long[] { payment.TransactionId });
						}

						CommandController.AddCommands(
							Command.SendPayments,
							Command.Ping);
						result = true;
						break;
					}
					default:
					{
						// An unknown id throws into the outer catch, so the method returns false
						// without storing anything.
						throw new Exception("LotteryPayment.AddPayment wrong Service: " + service_id);
					}
				}
			}
			catch
			{
				result = false;
			}
			
			// This runs after both success and failure, so the prepayment is always cleared and
			// the balance flag below is set regardless of result.
			this.App.Prepayment.Clear();

			if (LotteryPlayer.LoggedIn)
			{
				if (service_id == "4050d" ||
					service_id == "4050r" ||
					service_id == "4050c")
					{
						LotteryPlayer.NeedUpdateBalance = true;
					}
			}

			return result;
		}
	}
}
