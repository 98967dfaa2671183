/*
 * Request and response pair for code "37.0": the request names a terminal and the response returns
 * a single integer, CurrentThirdButton.
 */
using ClientServer;

namespace DataTransferObjects
{
    public abstract class GetThirdButton : BaseDTO
    {
        public override string RequestType
        {
            get { return "37.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }
    public class Request_GetThirdButton : GetThirdButton
    {
        [SignedMember]
        public long TerminalID { get; set; }

        public Request_GetThirdButton() { }

        public Request_GetThirdButton(long terminalID)
        {
            TerminalID = terminalID;
        }

        public override bool IsValid
        {
            get
            {
                // Zero means no terminal was set; for example, new
                // Request_GetThirdButton(0).IsValid is false.
                if (TerminalID == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_GetThirdButton : GetThirdButton
    {
        [SignedMember]
        public int CurrentThirdButton { get; set; }

        public Response_GetThirdButton() { }

        public Response_GetThirdButton(int currentThirdButton)
        {
            CurrentThirdButton = currentThirdButton;
        }

        /// <summary>
        /// Always valid, so a response holding zero, the int default, cannot be told apart from one
        /// where the value was never assigned.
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
