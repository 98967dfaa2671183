/*
 * Request and response pair for code "11.0": the request names a terminal, and the response
 * returns five separate nullable long values, Top1 through Top5.
 */
using ClientServer;

namespace DataTransferObjects
{
    public abstract class Top5Prov : BaseDTO
    {
        public override string RequestType
        {
            get { return "11.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }
    public class Request_Top5Prov : Top5Prov
    {
        [SignedMember]
        public long TerminalID { get; set; }

        public Request_Top5Prov() { }

        public Request_Top5Prov(long terminal_id)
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

    public class Response_Top5Prov : Top5Prov
    {
        /// <summary>
        /// Each slot is long?, so an absent entry is null rather than zero; for example, new
        /// Response_Top5Prov(7, 8, 9, null, null) leaves Top4 and Top5 null.
        /// </summary>
        [SignedMember]
        public long? Top1 { get; set; }
        [SignedMember]
        public long? Top2 { get; set; }
        [SignedMember]
        public long? Top3 { get; set; }
        [SignedMember]
        public long? Top4 { get; set; }
        [SignedMember]
        public long? Top5 { get; set; }

        public Response_Top5Prov() { }

        public Response_Top5Prov(long? top1, long? top2, long? top3, long? top4, long? top5)
        {
            Top1 = top1;
            Top2 = top2;
            Top3 = top3;
            Top4 = top4;
            Top5 = top5;
        }

        /// <summary>
        /// Always valid, even with all five slots null.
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
