/*
 * Request and response pair for code "78.0": a terminal identifier goes out and one Answer string
 * comes back.
 */
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
	public abstract class RegistrySetting : BaseDTO
	{
        public override string RequestType
        {
            get { return "78.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
	}

    public class Request_RegistrySetting : RegistrySetting
    {
        [SignedMember]
        public long TerminalID { get; set; }

        public Request_RegistrySetting() { }

        public Request_RegistrySetting(long terminal_id)
        {
            TerminalID = terminal_id;
        }

        public override bool IsValid
        {
            get
            {
                // The default of zero means no terminal was given, so the request reports invalid.
                if (TerminalID == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_RegistrySetting : RegistrySetting
    {
        [SignedMember]
        public string Answer { get; set; }

        public Response_RegistrySetting() { }

        public Response_RegistrySetting(string a)
        {
            Answer = a;
        }

        /// <summary>
        /// Always valid, so a null or empty Answer is accepted.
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
