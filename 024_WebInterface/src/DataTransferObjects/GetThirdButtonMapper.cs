/*
 * Wraps a Request_GetThirdButton for one terminal, and Process copies the integer from a
 * Response_GetThirdButton into CurrentThirdButton. That property reads zero until Process has run
 * successfully.
 */
using System;

namespace DataTransferObjects
{
	public class GetThirdButtonMapper : ITypeDTOMapper
	{
        public int CurrentThirdButton { get; set; }

        private Request_GetThirdButton Req;

        public GetThirdButtonMapper(long TerminalID)
		{
			Req = new Request_GetThirdButton(TerminalID);
		}
			

		public virtual BaseDTO getDTO()
		{
			return Req;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_GetThirdButton;
			if (response == null)
				throw new ArgumentException("Неверный аргумент");
            
            CurrentThirdButton = response.CurrentThirdButton;
		}
	}
}
