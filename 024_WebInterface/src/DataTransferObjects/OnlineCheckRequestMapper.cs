/*
 * Builds the "9.0" request from a service identifier and an account at construction. Once Process
 * receives a Response_OnlineCheck, the mapper exposes its result flag and AddInfo text; neither
 * side's IsValid is consulted here.
 */
using System;

namespace DataTransferObjects
{
	public class OnlineCheckRequestMapper : ITypeDTOMapper
	{
		public bool ResultOfCheck { get; set; }
		public string AddInfo { get; set; }

        private Request_OnlineCheck Req;

        public OnlineCheckRequestMapper(string service_id,string account)
		{
            Req = new Request_OnlineCheck(service_id, account);
		}

		public virtual BaseDTO getDTO()
		{
			return Req;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_OnlineCheck;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

			ResultOfCheck = response.ResultOfCheck;
			AddInfo = response.AddInfo;
		}

	}
}
