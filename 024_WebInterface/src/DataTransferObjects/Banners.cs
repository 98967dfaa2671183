/*
 * Request and response pair for code "21.0": the request names a terminal and a theme, and the
 * response returns an int-to-string dictionary in Bans along with a GUID string. Both shared
 * overrides sit in the abstract base, so the two directions always report the same code and an
 * empty ExtensionData.
 */
using System.Collections.Generic;

namespace DataTransferObjects
{
	public abstract class Banners : BaseDTO
	{
        public override string RequestType
        {
            get { return "21.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
	}

    public class Request_Banners : Banners
    {
        [SignedMember]
        public long TerminalID { get; set; }
        [SignedMember]
        public int Theme { get; set; }

        public Request_Banners() { }

        public Request_Banners(long terminal_id, int theme)
        {
            TerminalID = terminal_id;
            Theme = theme;
        }

        public override bool IsValid
        {
            get
            {
                // Both fields must be non-zero: for example, TerminalID 5 with Theme 0 reports
                // invalid, as does TerminalID 0 with Theme 3.
                if (TerminalID == default(long) || Theme == default(int))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_Banners : Banners
    {
        [SignedMember]
        public Dictionary<int, string> Bans { get; set; }
        [SignedMember]
        public string GUID { get; set; }

        public Response_Banners() { }

        public Response_Banners(Dictionary<int, string> banners, string guid)
        {
            Bans = banners;
            GUID = guid;
        }

        public override bool IsValid
        {
            get
            {
                // Validity rests on GUID alone, so a null Bans dictionary with a non-empty GUID
                // still passes.
                if (string.IsNullOrEmpty(GUID))
                {
                    return false;
                }
                return true;
            }
        }
    }
}
