/*
 * Builds the "20.0" request for one terminal, and Process takes the ParamsTaskItem list from a
 * Response_ParamsTask. Answer stays null until then, and a wrong DTO type throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace DataTransferObjects
{
	public class ParamsTasksMapper : ITypeDTOMapper
	{
        public IList<ClientServer.ParamsTaskItem> Answer { get; set; }

        private Request_ParamsTask adReq;

        public ParamsTasksMapper(long terminal_id)
		{
            adReq = new Request_ParamsTask(terminal_id);
		}

		public virtual BaseDTO getDTO()
		{
			return adReq;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_ParamsTask;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Answer = response.Answer;
		}
	}
}
