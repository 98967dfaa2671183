/*
 * Wraps one Request_BanProviders built at construction and hands it out through getDTO; Process
 * copies the response's string array into Answer, which stays null until then.
 */
using System;

namespace DataTransferObjects
{
	public class BanProvidersRequestMapper : ITypeDTOMapper
	{
		public string[] Answer { get; set; }

        private Request_BanProviders Req;

        public BanProvidersRequestMapper(long terminalid)
		{
            Req = new Request_BanProviders(terminalid);
		}

		public virtual BaseDTO getDTO()
		{
			return Req;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_BanProviders;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

			Answer = response.Answer;
		}

	}
}
