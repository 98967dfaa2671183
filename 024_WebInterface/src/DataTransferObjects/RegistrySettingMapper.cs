/*
 * Wraps a Request_RegistrySetting for one terminal and hands it out through getDTO. Process copies
 * Answer from a Response_RegistrySetting, and any other DTO throws ArgumentException.
 */
using System;

namespace DataTransferObjects
{
	public class RegistrySettingMapper : ITypeDTOMapper
	{
		public string Answer { get; set; }

        private Request_RegistrySetting adReq;

        public RegistrySettingMapper(long terminal_id)
		{
            adReq = new Request_RegistrySetting(terminal_id);
		}

		public virtual BaseDTO getDTO()
		{
			return adReq;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_RegistrySetting;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Answer = response.Answer;
		}
	}
}
