/*
 * Builds the "26.0" request from a terminal and a theme at construction and returns that same
 * instance from every getDTO call. In Process it takes the Bindings dictionary by reference from a
 * Response_BannersBinding.
 */
using System;
using System.Collections.Generic;

namespace DataTransferObjects
{
	public class BannersBindingMapper : ITypeDTOMapper
	{
        public Dictionary<long, long> Bindings { get; set; }

        private Request_BannersBinding adReq;

        public BannersBindingMapper(long terminal_id, int theme)
		{
            adReq = new Request_BannersBinding(terminal_id, theme);
		}
			

		public virtual BaseDTO getDTO()
		{
			return adReq;
		}

		public void Process(BaseDTO dto)
		{
            var response = dto as Response_BannersBinding;
            if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Bindings = response.Bindings;
		}

	}
}
