/*
 * Defines the request and response pair for the exchange whose RequestType code is "14.0". The
 * abstract base fixes that code and an empty ExtensionData, so both directions report the same
 * values. The request carries one terminal identifier and the response carries a string array.
 */
using ClientServer;

namespace DataTransferObjects
{
    public abstract class BanProviders : BaseDTO
    {
        public override string RequestType
        {
            get { return "14.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }
    public class Request_BanProviders : BanProviders
    {
        [SignedMember]
        public long TerminalID { get; set; }

        public Request_BanProviders() { }

        public Request_BanProviders(long terminalid)
        {
            TerminalID = terminalid;
        }

        /// <summary>
        /// Zero, the default for long, counts as not set, so a request made with the parameterless
        /// constructor and never assigned reports invalid.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (TerminalID == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_BanProviders : BanProviders
    {
        public string[] Answer { get; set; }

        public Response_BanProviders() { }

        public Response_BanProviders(string[] dct)
        {
            Answer = dct;
        }

        public override bool IsValid
        {
            get
            {
                // Only a null array fails; an empty array still counts as a valid answer.
                if (Answer == null)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
