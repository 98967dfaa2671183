/*
 * Builds a Request_OnlineFiscalServerIsWork (code "82.0") for a terminal, and Process copies the
 * response's boolean into IsWorkFiscalServer. That property stays false until a
 * Response_OnlineFiscalServerIsWork has been processed.
 */
using System;

namespace DataTransferObjects
{
	public class IsWorkOnlineFiscalServerMapper : ITypeDTOMapper
	{
		public bool IsWorkFiscalServer { get; set; }

        private Request_OnlineFiscalServerIsWork Req;

        public IsWorkOnlineFiscalServerMapper(long TerminalId)
		{
            Req = new Request_OnlineFiscalServerIsWork(TerminalId);
		}

		public virtual BaseDTO getDTO()
		{
			return Req;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_OnlineFiscalServerIsWork;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

            IsWorkFiscalServer = response.IsWorkFiscalServer;
		}
	}
}
