/*
 * Wraps a Request_WhiteList for one terminal, and Process takes the AccountNumbers array from a
 * Response_WhiteList, sharing the same array instance. A wrong DTO type throws ArgumentException.
 */
using System;

namespace DataTransferObjects
{
	public class WhiteListMapper : ITypeDTOMapper
	{
		public string[] AccountNumbers { get; set; }

        private Request_WhiteList adReq;

        public WhiteListMapper(long terminal_id)
		{
            adReq = new Request_WhiteList(terminal_id);
		}

		public virtual BaseDTO getDTO()
		{
			return adReq;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_WhiteList;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

            AccountNumbers = response.AccountNumbers;
		}
	}
}
