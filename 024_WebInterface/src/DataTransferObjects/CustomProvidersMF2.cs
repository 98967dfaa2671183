/*
 * Request and response pair for code "17.2": a terminal identifier goes out and an IList of
 * CustomProviderMF2 items comes back.
 */
using System.Collections.Generic;
using ClientServer;

namespace DataTransferObjects
{
    public abstract class CustomProvidersMF2 : BaseDTO
    {
        public override string RequestType
        {
            get { return "17.2"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }
    public class Request_CustomProvidersMF2 : CustomProvidersMF2
    {
        [SignedMember]
        public long TerminalID { get; set; }

        public Request_CustomProvidersMF2() { }

        public Request_CustomProvidersMF2(long terminal_id)
        {
            TerminalID = terminal_id;
        }

        public override bool IsValid
        {
            get
            {
                // A zero TerminalID, as left by the parameterless constructor, makes the request
                // invalid.
                if (TerminalID == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_CustomProvidersMF2 : CustomProvidersMF2
    {
        /// <summary>
        /// Holds whatever list instance is assigned; the constructor stores the reference without
        /// copying it, so later changes to that list show through Answer.
        /// </summary>
        [SignedMember]
        public IList<CustomProviderMF2> Answer
        {
            get;
            set;
        }

        public Response_CustomProvidersMF2() { }

        public Response_CustomProvidersMF2(IList<CustomProviderMF2> list)
        {
            Answer = list;
        }

        public override bool IsValid
        {
            get
            {
                // A null list fails, while an empty list passes.
                if (Answer == null)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
