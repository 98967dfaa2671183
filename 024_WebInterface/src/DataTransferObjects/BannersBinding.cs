/*
 * Request and response pair for code "26.0", shaped like the banners request: a terminal and a
 * theme go out, and a long-to-long dictionary of Bindings comes back.
 */
using System.Collections.Generic;

namespace DataTransferObjects
{
	public abstract class BannersBinding : BaseDTO
	{
        public override string RequestType
        {
            get { return "26.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
	}

    public class Request_BannersBinding : BannersBinding
    {
        [SignedMember]
        public long TerminalID { get; set; }
        [SignedMember]
        public int Theme { get; set; }

        public Request_BannersBinding() { }

        public Request_BannersBinding(long terminal_id, int theme)
        {
            TerminalID = terminal_id;
            Theme = theme;
        }

        public override bool IsValid
        {
            get
            {
                // Rejects a zero terminal or a zero theme; either one alone is enough to fail.
                if(TerminalID == default(long) || Theme == default(int))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_BannersBinding : BannersBinding
    {
        [SignedMember]
        public Dictionary<long, long> Bindings { get; set; }

        public Response_BannersBinding() { }

        public Response_BannersBinding(Dictionary<long, long> bindings)
        {
            Bindings = bindings;
        }

        /// <summary>
        /// Always true, so a response whose Bindings dictionary is null or empty is not rejected
        /// here.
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
