/*
 * Passes a terminal identifier and four strings, in the same order, to a
 * Request_LastTransactionAndReceipt_72. After Process accepts the matching response, the mapper
 * exposes its last transaction, last receipt and check result.
 */
using System;

namespace DataTransferObjects
{
    public class LastTransactionAndReceiptRequestMapper_72 : ITypeDTOMapper
    {
        public virtual long LastTransaction { get; set; }
        public virtual long LastReceipt { get; set; }
        public virtual bool ResultOfCheck { get; set; }

        private Request_LastTransactionAndReceipt_72 Req;

        public LastTransactionAndReceiptRequestMapper_72(long terminal_id, string salt, string sign, string login, string uniquekey)
        {
            Req = new Request_LastTransactionAndReceipt_72(terminal_id, salt, sign, login, uniquekey);
        }

        public virtual BaseDTO getDTO()
        {
            return Req;
        }

        public void Process(BaseDTO dto)
        {
            var response = dto as Response_LastTransactionAndReceipt_72;
            if (response == null)
                throw new ArgumentException("Неверный аргумент");

            // The three values are assigned only after the type check, so a rejected DTO leaves
            // earlier results untouched. All three properties are virtual and can be overridden.
            LastReceipt = response.LastReceipt;
            LastTransaction = response.LastTransaction;
            ResultOfCheck = response.ResultOfCheck;
        }
    }
}
