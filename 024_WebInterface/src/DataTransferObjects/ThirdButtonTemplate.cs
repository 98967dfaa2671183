/*
 * Request and response pair for code "43.0": the request names a terminal, and the response
 * returns a Name string and a string array of Providers.
 */
using ClientServer;

namespace DataTransferObjects
{
    public abstract class ThirdButtonTemplate : BaseDTO
    {
        public override string RequestType
        {
            get { return "43.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }

    public class Request_ThirdButtonTemplate : ThirdButtonTemplate
    {
        [SignedMember]
        public long TerminalId { get; set; }

        public Request_ThirdButtonTemplate() { }

        public Request_ThirdButtonTemplate(long terminalId)
        {
            TerminalId = terminalId;
        }

        public override bool IsValid
        {
            get
            {
                // A zero TerminalId, the long default, makes the request invalid.
                if (TerminalId == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_ThirdButtonTemplate : ThirdButtonTemplate
    {
        [SignedMember]
        public string Name { get; set; }

        [SignedMember]
        public string[] Providers { get; set; }

        public Response_ThirdButtonTemplate() { }

        /// <summary>
        /// Both arguments are stored as given; the array is kept by reference, not copied.
        /// </summary>
        public Response_ThirdButtonTemplate(string name, string[] providers)
        {
            Name = name;
            Providers = providers;
        }

        /// <summary>
        /// Always valid, so a null Name or a null Providers array is not rejected.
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
