/*
 * Request and response pair for code "83.1", built like the "83.0" send-check pair but with a list
 * of FiscalCheckPosition2 items. The request also carries terminal and transaction identifiers,
 * and the response returns one Response string.
 */
using System.Collections.Generic;
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
    public abstract class OnlineFiscalServerSendCheckNormevo : BaseDTO
    {
        public override string RequestType
        {
            // Differs from the OnlineFiscalServerSendCheck code only after the dot, so the two
            // pairs are kept apart by this code and by their item type.
            get { return "83.1"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }

    public class Request_OnlineFiscalServerSendCheckNormevo : OnlineFiscalServerSendCheckNormevo
    {
        [SignedMember]
        public long TerminalId { get; set; }
        [SignedMember]
        public long TransactionId { get; set; }
        [SignedMember]
        public List<FiscalCheckPosition2> Subjects { get; set; }

        public Request_OnlineFiscalServerSendCheckNormevo() { }

        public Request_OnlineFiscalServerSendCheckNormevo(long terminalId, long transactionId, List<FiscalCheckPosition2> subjects)
        {
            TerminalId = terminalId;
            TransactionId = transactionId;
            Subjects = subjects;
        }

        /// <summary>
        /// Always valid; neither the identifiers nor the list are checked.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    public class Response_OnlineFiscalServerSendCheckNormevo : OnlineFiscalServerSendCheckNormevo
    {
        [SignedMember]
        public string Response { get; set; }

        public Response_OnlineFiscalServerSendCheckNormevo() { }

        public Response_OnlineFiscalServerSendCheckNormevo(string response)
        {
            Response = response;
        }

        /// <summary>
        /// Always valid, including when Response is null.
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
