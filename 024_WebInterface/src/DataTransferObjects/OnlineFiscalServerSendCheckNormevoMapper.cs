/*
 * Follows the same flow as OnlineFiscalServerSendCheckMapper, but for code "83.1". The constructor
 * builds the request from a terminal, a transaction and FiscalCheckPosition2 items. Process
 * accepts only a Response_OnlineFiscalServerSendCheckNormevo, so passing an "83.0"
 * Response_OnlineFiscalServerSendCheck throws ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace DataTransferObjects
{
    public class OnlineFiscalServerSendCheckNormevoMapper : ITypeDTOMapper
    {
        public string Response { get; set; }

        private Request_OnlineFiscalServerSendCheckNormevo Req;

        public OnlineFiscalServerSendCheckNormevoMapper(long terminalId, long transactionId, List<ClientServer.FiscalCheckPosition2> subjects)
        {
            Req = new Request_OnlineFiscalServerSendCheckNormevo(terminalId, transactionId, subjects);
        }

        public virtual BaseDTO getDTO()
        {
            return Req;
        }

        public void Process(BaseDTO dto)
        {
            var response = dto as Response_OnlineFiscalServerSendCheckNormevo;
            if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Response = response.Response;
        }
    }
}
