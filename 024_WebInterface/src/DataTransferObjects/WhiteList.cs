/*
 * Request and response pair for code "23.0": a terminal identifier goes out and a string array of
 * AccountNumbers comes back.
 */
namespace DataTransferObjects
{
	public abstract class WhiteList : BaseDTO
	{
        public override string RequestType
        {
            get { return "23.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
	}
	
    public class Request_WhiteList : WhiteList
    {
        [SignedMember]
        public long TerminalID { get; set; }
         
        public Request_WhiteList() { }

        public Request_WhiteList(long terminal_id)
        {
            TerminalID = terminal_id;
        }

        public override bool IsValid
        {
            get
            {
                // Zero, the default, marks the request invalid.
                if (TerminalID == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_WhiteList : WhiteList
    {
        [SignedMember]
        public string[] AccountNumbers { get; set; }

        public Response_WhiteList() { }

        /// <summary>
        /// The array is stored by reference, not copied.
        /// </summary>
        public Response_WhiteList(string[] numbers)
        {
            AccountNumbers = numbers;
        }

        /// <summary>
        /// Always valid, so a null AccountNumbers array is accepted.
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
