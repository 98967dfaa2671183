/*
 * Request and response pair for code "83.0": the request carries a terminal, a transaction and a
 * list of FiscalCheckPosition items, all marked SignedMember. The response returns one Response
 * string.
 */
using System.Collections.Generic;
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
    public abstract class OnlineFiscalServerSendCheck : BaseDTO
    {
        public override string RequestType
        {
            get { return "83.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }

    public class Request_OnlineFiscalServerSendCheck : OnlineFiscalServerSendCheck
    {
        [SignedMember]
        public long TerminalId { get; set; }
        [SignedMember]
        public long TransactionId { get; set; }
        [SignedMember]
        public List<FiscalCheckPosition> Subjects { get; set; }

        public Request_OnlineFiscalServerSendCheck() { }

        public Request_OnlineFiscalServerSendCheck(long terminalId, long transactionId, List<FiscalCheckPosition> subjects)
        {
            TerminalId = terminalId;
            TransactionId = transactionId;
            // The list is stored by reference, so changes the caller makes to it afterwards show
            // up in the request.
            Subjects = subjects;
        }

        /// <summary>
        /// Always valid, so zero identifiers or a null or empty Subjects list are not caught at
        /// this level.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    public class Response_OnlineFiscalServerSendCheck : OnlineFiscalServerSendCheck
    {
        [SignedMember]
        public string Response { get; set; }

        public Response_OnlineFiscalServerSendCheck() { }

        public Response_OnlineFiscalServerSendCheck(string response)
        {
            Response = response;
        }

        /// <summary>
        /// Always valid, even when the Response string is null.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }
}
