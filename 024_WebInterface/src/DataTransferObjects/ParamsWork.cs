/*
 * Requests work parameters for one terminal and gets back a single message string.
 * ParamsWorkMapper builds the request from the terminal ID, returns it from getDTO, and Process
 * stores the reply's Message.
 */
using System;
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
    public abstract class ParamsWork : BaseDTO
    {
        public override string RequestType
        {
            get { return "40.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
    }

    public class Request_ParamsWork : ParamsWork
    {
        public Request_ParamsWork()
        {
        }

        public Request_ParamsWork(long terminalId)
        {
            TerminalId = terminalId;
        }

        [SignedMember]
        public long TerminalId { get; set; }

        public override bool IsValid
        {
            get
            {
                // Only zero is rejected, so a negative terminal ID passes.
                if (TerminalId == 0) return false;
                return true;
            }
        }
    }

    public class Response_ParamsWork : ParamsWork
    {
        public Response_ParamsWork()
        {
        }

        public Response_ParamsWork(string msg)
        {
            Message = msg;
        }

        [SignedMember]
        public string Message { get; set; }

        public override bool IsValid
        {
            get
            {
                // The response is valid whatever Message holds, null included.
                return true;
            }
        }
    }

    public class ParamsWorkMapper : ITypeDTOMapper
    {
        /// <summary>
        /// Built once in the constructor; getDTO hands out this same instance.
        /// </summary>
        private Request_ParamsWork Req;
        public string Message { get; set; }

        public ParamsWorkMapper(long terminalId)
        {
            Req = new Request_ParamsWork(terminalId);
        }

        public virtual BaseDTO getDTO() { return Req; }

        public void Process(BaseDTO dto)
        {
            Response_ParamsWork a = dto as Response_ParamsWork;
            // Null or any other DTO type throws ArgumentException, and Message stays as it was.
            if (a == null) { throw new ArgumentException("Неверный аргумент"); }
            this.Message = a.Message;
        }
    }
}
