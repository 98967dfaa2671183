/*
 * Holds one Request_Banners for a terminal and a theme, and after Process receives a
 * Response_Banners exposes its Bans dictionary and GUID. Any other DTO type, or null, makes
 * Process throw ArgumentException before either property changes.
 */
using System;
using System.Collections.Generic;

namespace DataTransferObjects
{
	public class BannersMapper : ITypeDTOMapper
	{
        public Dictionary<int, string> Bans { get; set; }
        public string GUID { get; set; }

        private Request_Banners adReq;

        public BannersMapper(long terminal_id, int theme)
		{
            adReq = new Request_Banners(terminal_id, theme);
		}

		public virtual BaseDTO getDTO()
		{
			return adReq;
		}

		public void Process(BaseDTO dto)
		{
            var response = dto as Response_Banners;
            if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Bans = response.Bans;
            GUID = response.GUID;
		}
	}
}
