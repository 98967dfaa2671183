/*
 * Builds the "17.2" request for one terminal and returns it from getDTO. Process takes the
 * provider list from a Response_CustomProvidersMF2 and throws ArgumentException for a null DTO or
 * a DTO of any other type.
 */
using System;
using System.Collections.Generic;

namespace DataTransferObjects
{
	public class CustomProvidersMF2Mapper : ITypeDTOMapper
	{
        public IList<ClientServer.CustomProviderMF2> Answer { get; set; }

        private Request_CustomProvidersMF2 adReq;

        public CustomProvidersMF2Mapper(long terminal_id)
		{
            adReq = new Request_CustomProvidersMF2(terminal_id);
		}

		public virtual BaseDTO getDTO()
		{
			return adReq;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_CustomProvidersMF2;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Answer = response.Answer;
		}
	}
}
