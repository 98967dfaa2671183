/*
 * Builds the "43.0" request for one terminal, and when Process receives a
 * Response_ThirdButtonTemplate, copies its Name and Providers. Both stay null until then, and any
 * other DTO makes Process throw ArgumentException.
 */
using System;

namespace DataTransferObjects
{
	public class ThirdButtonTemplateMapper : ITypeDTOMapper
	{
        public string Name { get; set; }
        public string[] Providers { get; set; }

        private Request_ThirdButtonTemplate Req;

        public ThirdButtonTemplateMapper(long terminalId)
		{
            Req = new Request_ThirdButtonTemplate(terminalId);
		}

		public virtual BaseDTO getDTO()
		{
			return Req;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_ThirdButtonTemplate;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Name = response.Name;
            Providers = response.Providers;
		}
	}
}
