/*
 * Builds the "83.0" request from a terminal, a transaction and a list of FiscalCheckPosition
 * items, and returns it from getDTO. Process copies the Response string from a
 * Response_OnlineFiscalServerSendCheck. A null DTO, or one of any other type, throws
 * ArgumentException and leaves Response as it was.
 */
using System;
using System.Collections.Generic;

namespace DataTransferObjects
{
    public class OnlineFiscalServerSendCheckMapper : ITypeDTOMapper
    {
        public string Response { get; set; }

        private Request_OnlineFiscalServerSendCheck Req;

        public OnlineFiscalServerSendCheckMapper(long terminalId, long transactionId, List<ClientServer.FiscalCheckPosition> subjects)
        {
            Req = new Request_OnlineFiscalServerSendCheck(terminalId, transactionId, subjects);
        }

        public virtual BaseDTO getDTO()
        {
            return Req;
        }

        public void Process(BaseDTO dto)
        {
            var response = dto as Response_OnlineFiscalServerSendCheck;
            if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Response = response.Response;
        }
    }
}
