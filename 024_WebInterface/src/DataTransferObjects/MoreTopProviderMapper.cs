/*
 * Holds one Request_MoreTopProvider for a terminal, and Process takes the long array from a
 * Response_MoreTopProvider. A null DTO, or a DTO of any other type, raises ArgumentException.
 */
using System;

namespace DataTransferObjects
{
	public class MoreTopProviderMapper : ITypeDTOMapper
	{
		public long[] MoreTopProvider { get; set; }

        private Request_MoreTopProvider Req;

        public MoreTopProviderMapper(long terminal_id)
		{
            Req = new Request_MoreTopProvider(terminal_id);
		}

		public virtual BaseDTO getDTO()
		{
			return Req;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_MoreTopProvider;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

            MoreTopProvider = response.MoreTopProvider;
		}
	}
}
