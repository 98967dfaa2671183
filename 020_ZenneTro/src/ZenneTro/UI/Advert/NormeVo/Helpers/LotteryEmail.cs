/*
 * Sends a mail message through an SmtpClient configured from the application's
 * system.net/mailSettings/smtp section, using that section's From address as both the sender and
 * an extra recipient. Any exception during preparation or sending is caught and dropped, so
 * callers get no failure signal.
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

	using GUIModel.Logic;
	using GUIModel.Model;
	using GUIModel.Model.ProviderModel;

	using hardware.Common.QRCode;
	using hardware.Common.Printers.Formatting;

	using Devices = ZenneTro.Hardware;

    using System.Net.Mail;

	using global::Helpers;
	using BellaTro.Static;


	/// <summary>
	/// Email клиент
	/// </summary>
	public class LotteryEmail
	{
		/// <summary>
		/// Отправитель, как и сервер, — из system.net/mailSettings/smtp файла конфигурации
		/// </summary>
		private readonly MailAddress FromAddress = new MailAddress(((System.Net.Configuration.SmtpSection)System.Configuration.ConfigurationManager.GetSection("system.net/mailSettings/smtp")).From);

		/// <summary>
		/// Отправка emailа
		/// </summary>
		/// <param name="mailMessage"></param>
		public void SendEmail(MailMessage mailMessage)
		{
			try
			{
				mailMessage.From = this.FromAddress;
				// Adds the sender to To, so the message also goes to the configured From address
				// alongside any recipients already set.
				mailMessage.To.Add(mailMessage.From);
				mailMessage.Headers.Add("DKIM-Signature", "v=DKIM1; k=rsa; t=s; p=MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQD4QKIF13//HGgBCmP4P9R7QwvDE0lHCZgwfsdizSyvcj/yjDqgMuH2N5AnxbDWcQ7WOlzNfO0Yfw1s8K05uB8n2g9aq+WukqC3p852rXmDx+UVwhyyVyvwXDIkpN7QIOv6KQtWI4fEaEtS0Qa/VG+7RQOzEpENAYMxKn5TnJZElwIDAQAB");


				// The parameterless SmtpClient reads host and port from the same configuration
				// section.
				SmtpClient smtpClient = new SmtpClient();
				smtpClient.Send(mailMessage);
			}
			catch
			{}
		}
	}
}
