/*
 * Defines the request, response and mapper for re-registering a cash register check for a terminal
 * and transaction with FiscalSubject2 items. Both message classes take one request type string
 * from the abstract base. The mapper builds the request once in its constructor, hands it out
 * through getDTO, and Process copies the reply's Answer into Response.
 */
using System;
using System.Collections.Generic;
using ClientServer;
using Helpers;

namespace DataTransferObjects
{
    /// <summary>
    /// Базовый запрос
    /// </summary>
    public abstract class NormevoCashregisterCheck : BaseDTO
    {
        /// <summary>
        /// Returned by both subclasses, so changing it changes the type of the request and the
        /// response together.
        /// </summary>
        public override string RequestType
        {
            get
            {
                return "86.1";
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
    /// Запрос повторной регистрации чека ККМ Стотото
    /// </summary>
    public class Request_NormevoCashregisterCheck : NormevoCashregisterCheck
    {
        public Request_NormevoCashregisterCheck()
        {
        }

        /// <summary>
        /// Keeps the passed list reference, so later changes by the caller show up in Subjects.
        /// </summary>
        public Request_NormevoCashregisterCheck(long terminal_id, long transactionId, List<FiscalSubject2> subjects)
        {
            TerminalID = terminal_id;
            TransactionId = transactionId;
            Subjects = subjects;
        }

        public long TerminalID { get; set; }
        public long TransactionId { get; set; }
        public List<FiscalSubject2> Subjects { get; set; }

        /// <summary>
        /// Only a zero TerminalID is rejected; negative IDs, a zero TransactionId and a null or
        /// empty Subjects list all pass.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (TerminalID == 0) return false;
                return true;
            }
        }
    }

    /// <summary>
    /// Ответ на запрос повторной регистрации чека ККМ Стотото
    /// </summary>
    public class Response_NormevoCashregisterCheck : NormevoCashregisterCheck
    {
        public Response_NormevoCashregisterCheck()
        {
        
        }

        public Response_NormevoCashregisterCheck(string response)
        {
            this.Answer = response;
        }

        public string Answer { get; set; }

        /// <summary>
        /// A null Answer is invalid, but an empty string passes.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (Answer == null) return false;
                return true;
            }
        }
    }

    /// <summary>
    /// Маппер для запроса повторной регистрации чека ККМ Стотото
    /// </summary>
    public class NormevoCashregisterCheckMapper : ITypeDTOMapper
    {
        private Request_NormevoCashregisterCheck adReq;
        public string Response { get; set; }

        public NormevoCashregisterCheckMapper(long terminal_id, long transactionId, List<FiscalSubject2> subjects)
        {
            this.adReq = new Request_NormevoCashregisterCheck(terminal_id, transactionId, subjects);
        }

        #region ITypeDTOMapper Members

        /// <summary>
        /// Returns the same request instance on every call.
        /// </summary>
        public virtual BaseDTO getDTO() { return adReq; }

        public void Process(BaseDTO dto)
        {
            Response_NormevoCashregisterCheck rcr = dto as Response_NormevoCashregisterCheck;
            // Null or any other response type throws ArgumentException before Response is touched.
            if (rcr == null) { throw new ArgumentException("Неверный аргумент"); }
            Response = rcr.Answer;
        }

        #endregion
    }
}
