/*
 * Wraps a cash register check request for one terminal and transaction, with its fiscal subjects,
 * and takes back a text answer. The caller sends the object from getDTO and hands the reply to
 * Process, which leaves the answer in Response.
 */
using System;
using System.Collections.Generic;
using ClientServer;
using Helpers;

namespace DataTransferObjects
{
    /// <summary>
    /// Маппер для запроса на выгрузку конроля чека ККМ
    /// </summary>
    public class CashregisterCheckMapper : ITypeDTOMapper
    {
        #region ITypeDTOMapper Members
        public virtual BaseDTO getDTO() { return adReq; }
        public void Process(BaseDTO dto)
        {
            Response_CashregisterCheck rcr = dto as Response_CashregisterCheck;
            // Null or any other DTO type fails the cast and throws ArgumentException, leaving
            // Response unchanged.
            if (rcr == null) { throw new ArgumentException("Неверный аргумент"); }
            Response = rcr.Answer;
        }
        #endregion
        private Request_CashregisterCheck adReq;
        public string Response { get; set; }

        public CashregisterCheckMapper(long terminal_id, long transactionId, List<FiscalSubject> subjects)
        {
            this.adReq = new Request_CashregisterCheck(terminal_id, transactionId, subjects);
        }
    }
}
