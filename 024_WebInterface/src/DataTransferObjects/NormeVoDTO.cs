/*
 * Carries a text request with a message ID for a terminal to a service and returns its text
 * answer. Request and response share the request type from the abstract base. NormeVoMapper builds
 * the request in its constructor, exposes it through getDTO and copies the reply's Answer in
 * Process.
 */
using System;
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
    /// <summary>
    /// Базовый класс сообщений Сто-Лото
    /// </summary>
    public abstract class NormeVo: BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "88.0";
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

    /// <summary>
    /// Запрос сервису ZenneTro
    /// </summary>
    public class Request_NormeVo : NormeVo
    {
        public Request_NormeVo()
        {
        }

        public Request_NormeVo(int messageID, string request, long terminalID)
        {
            MessageID = messageID;
            Request = request;
            TerminalID = terminalID;
        }

        /// <summary>
        /// Of the request's three properties, only MessageID carries SignedMember.
        /// </summary>
        [SignedMember]
        public int MessageID { get; set; }
        public string Request { get; set; }
        public long TerminalID { get; set; }

        public override bool IsValid
        {
            get
            {
                // All three must be set: MessageID 5, Request "x" and TerminalID 0 is rejected
                // because of the terminal.
                if (MessageID <= 0 || String.IsNullOrEmpty(Request) || TerminalID <= 0) return false;
               
                return true;
            }
        }
    }

    /// <summary>
    /// Ответ сервиса ZenneTro
    /// </summary>
    public class Response_NormeVo : NormeVo
    {
        public Response_NormeVo()
        {
        }

        public Response_NormeVo(string a)
        {
            Answer = a;
        }

        [SignedMember]
        public string Answer { get; set; }

        /// <summary>
        /// The response counts as valid even with a null Answer.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Маппер запроса сервиса
    /// </summary>
    public class NormeVoMapper : ITypeDTOMapper
    {
        private Request_NormeVo adReq;
        public string Answer { get;  set; }
      
        /// <summary>
        /// Arguments are not checked here; bad values only show up through the request's IsValid.
        /// </summary>
        public NormeVoMapper(int messageID, string request, long terminalID)
        {
            this.adReq = new Request_NormeVo(messageID, request, terminalID);
           
        }

        #region ITypeDTOMapper Members
        public virtual BaseDTO getDTO() { return adReq; }
        public void Process(BaseDTO dto)
        {
            Response_NormeVo a = dto as Response_NormeVo;
            // A null or other-typed DTO throws ArgumentException, and Answer keeps its previous
            // value.
            if (a == null) { throw new ArgumentException("Неверный аргумент"); }
            Answer = a.Answer;
        }
        #endregion
    }
}
