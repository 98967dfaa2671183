/*
 * Defines the request and response pair for request type "10.0". The request carries a signed
 * terminal ID, and the response carries a signed string-to-string dictionary. AgentDetailsMapper
 * builds the request once in its constructor and returns it from getDTO. When a reply arrives,
 * Process copies the reply's dictionary into the mapper's own Answer. If Process is given anything
 * other than a Response_AgentDetails, it throws, and Answer keeps whatever it held before.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace DataTransferObjects
{
    public abstract class AgentDetails : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                // Shared by request and response, so both sides report the same request type
                // string through the inherited RequestType member.
                return "10.0";
            }
        }

        public override string ExtensionData
        {
            get
            {
                return string.Empty;
            }
        }
    }

    public class Request_AgentDetails : AgentDetails
    {
        [SignedMember]
        public Int64 TerminalID { get; set; }

        public Request_AgentDetails()
        {
        }

        public Request_AgentDetails(Int64 terminal_id)
        {
            TerminalID = terminal_id;
        }

        public override bool IsValid
        {
            get
            {
                // Only zero is rejected; any other value, negative ones included, makes the
                // request valid.
                if (TerminalID == 0)
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_AgentDetails : AgentDetails
    {
        [SignedMember]
        public Dictionary<String, String> Answer { get; set; }

        public Response_AgentDetails()
        { 
        }

        public Response_AgentDetails(Dictionary<String, String> dct)
        {
            Answer = dct;
        }

        public override bool IsValid
        {
            get
            {
                // Only a missing dictionary fails; an empty dictionary counts as a valid answer.
                if (Answer == null)
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class AgentDetailsMapper : ITypeDTOMapper
    {
        /// <summary>
        /// Created once by the constructor, so every getDTO call returns this same request
        /// instance.
        /// </summary>
        Request_AgentDetails adReq;
        public Dictionary<String, String> Answer { get; set; }

        public AgentDetailsMapper(Int64 terminal_id)
        {
            adReq = new Request_AgentDetails(terminal_id);
        }

        public virtual BaseDTO getDTO()
        {
            return adReq;
        }

        public void Process(BaseDTO dto)
        {
            Response_AgentDetails aDetResp = dto as Response_AgentDetails;
            // The `as` cast yields null both for a null dto and for any other DTO type, so both
            // cases end up in this throw.
            if (aDetResp == null)
                throw new ArgumentException("Неверный аргумент");
            Answer = aDetResp.Answer;
        }
    }
}
