/*
 * Request and response pair for code "86.0": the request carries a terminal, a transaction
 * identifier and a list of FiscalSubject items, and the response carries one Answer string.
 */
using ClientServer;
using Helpers;
using System.Collections.Generic;

namespace DataTransferObjects
{
	public abstract class CashregisterCheck : BaseDTO
	{
        public override string RequestType
        {
            get { return "86.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
	}

    /// <summary>
    /// None of this request's properties carry the SignedMember attribute.
    /// </summary>
    public class Request_CashregisterCheck : CashregisterCheck
    {
        public long TerminalID { get; set; }
        public long TransactionId { get; set; }
        public List<FiscalSubject> Subjects { get; set; }

        public Request_CashregisterCheck() { }

        public Request_CashregisterCheck(long terminal_id, long transactionId, List<FiscalSubject> subjects)
        {
            TerminalID = terminal_id;
            TransactionId = transactionId;
            Subjects = subjects;
        }

        public override bool IsValid
        {
            get
            {
                // Only TerminalID is checked, so a zero TransactionId or a null Subjects list
                // still counts as valid.
                if (TerminalID == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_CashregisterCheck : CashregisterCheck
    {
        /// <summary>
        /// Answer likewise has no SignedMember attribute.
        /// </summary>
        public string Answer { get; set; }

        public Response_CashregisterCheck() { }

        public Response_CashregisterCheck(string response)
        {
            Answer = response;
        }

        public override bool IsValid
        {
            get
            {
                // An empty string passes; only null fails.
                if (Answer == null)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
