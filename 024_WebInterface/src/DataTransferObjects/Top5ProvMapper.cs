/*
 * Keeps one Request_Top5Prov for a terminal, and Process copies the five nullable slots one by one
 * from a Response_Top5Prov. All five stay null until that happens. A null DTO, or one of any other
 * type, throws ArgumentException before any slot changes.
 */
using System;

namespace DataTransferObjects
{
	public class Top5ProvMapper : ITypeDTOMapper
	{
		public long? Top1 { get; set; }
		public long? Top2 { get; set; }
		public long? Top3 { get; set; }
		public long? Top4 { get; set; }
		public long? Top5 { get; set; }

		private Request_Top5Prov Req;

		public Top5ProvMapper(long terminal_id)
		{
            Req = new Request_Top5Prov(terminal_id);
		}

		public virtual BaseDTO getDTO()
		{
			return Req;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_Top5Prov;
			if (response == null)
				throw new ArgumentException("Неверный аргумент");

            Top1 = response.Top1;
            Top2 = response.Top2;
            Top3 = response.Top3;
            Top4 = response.Top4;
            Top5 = response.Top5;
		}
	}
}
