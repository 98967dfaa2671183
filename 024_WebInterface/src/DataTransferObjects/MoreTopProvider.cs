/*
 * Request and response pair for code "57.0": a terminal identifier goes out and an array of long
 * values named MoreTopProvider comes back.
 */
using ClientServer;

namespace DataTransferObjects
{
    public abstract class MoreTopProvider : BaseDTO
    {
        public override string RequestType
        {
            get { return "57.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }
    public class Request_MoreTopProvider : MoreTopProvider
    {
        [SignedMember]
        public long TerminalID { get; set; }

        public Request_MoreTopProvider() { }

        public Request_MoreTopProvider(long terminal_id)
        {
            TerminalID = terminal_id;
        }

        public override bool IsValid
        {
            get
            {
                // Rejects the default TerminalID of zero.
                if (TerminalID == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_MoreTopProvider : MoreTopProvider
    {
        /// <summary>
        /// The array is stored by reference, and IsValid places no requirement on it, so it may be
        /// null or empty.
        /// </summary>
        [SignedMember]
        public long[] MoreTopProvider { get; set; }

        /// <summary>
        /// Leaves MoreTopProvider null.
        /// </summary>
        public Response_MoreTopProvider()
        {

        }

        public Response_MoreTopProvider(long[] moreTopProvider)
        {
            MoreTopProvider = moreTopProvider;
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }
}
