/*
 * Request and response pair for code "82.0": a terminal identifier goes out and a single
 * IsWorkFiscalServer flag comes back.
 */
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
    public abstract class OnlineFiscalServerIsWork : BaseDTO
    {
        public override string RequestType
        {
            get { return "82.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }
	
    public class Request_OnlineFiscalServerIsWork : OnlineFiscalServerIsWork
    {
        /// <summary>
        /// Spelled TerminalId, whereas most requests alongside use TerminalID.
        /// </summary>
        [SignedMember]
        public long TerminalId { get; set; }

        public Request_OnlineFiscalServerIsWork() { }

        public Request_OnlineFiscalServerIsWork(long terminalId)
        {
            TerminalId = terminalId;
        }

        /// <summary>
        /// A zero TerminalId is not rejected, because this IsValid always returns true.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    public class Response_OnlineFiscalServerIsWork : OnlineFiscalServerIsWork
    {
        [SignedMember]
        public bool IsWorkFiscalServer { get; set; }

        public Response_OnlineFiscalServerIsWork() { }

        public Response_OnlineFiscalServerIsWork(bool IsWork)
        {
            IsWorkFiscalServer = IsWork;
        }

        /// <summary>
        /// Always valid; false is an ordinary answer, not a failure.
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
