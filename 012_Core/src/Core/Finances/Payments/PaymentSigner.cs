/*
 * Computes an MD5-based signature for a payment from its text, a fixed salt and terminal
 * credentials that are set once through Initialize; GetSignature throws until Initialize has run.
 */
using System;
using Core.Finances.Payments.Model;
using Helpers.Crypto;

namespace Core.Finances.Payments
{
    public static class PaymentSigner
    {
        private static int TerminalId { get; set; }

        private static string Login { get; set; }

        private static string Password { get; set; }

        private static bool SignerReady { get; set; }

        public static void Initialize(int terminalId, string login, string password)
        {
            // Only the first call takes effect; later calls with other credentials are ignored.
            if (!SignerReady)
            {
                TerminalId = terminalId;
                Login = login;
                Password = password;

                SignerReady = true;
            }
        }

        public static string GetSignature(Payment payment)
        {
            if (!SignerReady)
                throw new Exception("PaymentSigner не инициализирован");

            //salt = md5hash(salt) + md5hash(TransactionData) + md5hash(additional data)            
            var salt = MD5HashHelper.GetMD5Hash("SIGNATURE_SALT_PLACEHOLDER");
            var terminal = MD5HashHelper.GetMD5Hash(string.Format("TerminalId={0}, Login={1}, Password={2}", TerminalId, Login, Password));

            // Hashes the three hashes joined together, so the same payment gets a different
            // signature under other credentials or if Payment.ToString output changes.
            return MD5HashHelper.GetMD5Hash(salt + MD5HashHelper.GetMD5Hash(payment.ToString()) + terminal);
        }
    }
}
