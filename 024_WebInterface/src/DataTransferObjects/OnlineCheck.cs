/*
 * Request and response pair for code "9.0": the request pairs a service identifier with an account
 * number, both strings. The response returns a boolean ResultOfCheck and a free-form AddInfo
 * string.
 */
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
	public abstract class OnlineCheck : BaseDTO
	{
        public override string RequestType
        {
            get { return "9.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
	}

    public class Request_OnlineCheck : OnlineCheck
    {
        [SignedMember]
        public string ServiceID { get; set; }
        [SignedMember]
        public string AccountNumber { get; set; }

        public Request_OnlineCheck() { }

        public Request_OnlineCheck(string service_id, string account)
        {
            ServiceID = service_id;
            AccountNumber = account;
        }

        public override bool IsValid
        {
            get
            {
                // Both strings must be non-null and non-empty; for example, ServiceID "12" with
                // AccountNumber "" is invalid. Whitespace-only strings pass this test.
                if (string.IsNullOrEmpty(ServiceID) || string.IsNullOrEmpty(AccountNumber))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_OnlineCheck : OnlineCheck
    {
        [SignedMember]
        public bool ResultOfCheck { get; set; }
        [SignedMember]
        public string AddInfo { get; set; }

        public Response_OnlineCheck() { }

        public Response_OnlineCheck(bool result, string info)
        {
            ResultOfCheck = result;
            AddInfo = info;
        }

        /// <summary>
        /// Always valid, so a false ResultOfCheck is still a well-formed response rather than an
        /// error.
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
