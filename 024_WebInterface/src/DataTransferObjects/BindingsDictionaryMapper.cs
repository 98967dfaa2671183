/*
 * Keeps one Request_BindingsDictionary built from a part number and a buffer size, and Process
 * copies the response's Answer string. Answer and getDTO are virtual, so a subclass can replace
 * either one.
 */
using System;

namespace DataTransferObjects
{
	public class BindingsDictionaryMapper : ITypeDTOMapper
	{
		public virtual string Answer { get; set; }

        private Request_BindingsDictionary adReq;

        public BindingsDictionaryMapper(int part_number, int buffer_size)
		{
            adReq = new Request_BindingsDictionary(part_number, buffer_size);
		}

		public virtual BaseDTO getDTO()
		{
			return adReq;
		}

		public void Process(BaseDTO dto)
		{
			var response = dto as Response_BindingsDictionary;
			if (response == null)
                throw new ArgumentException("Неверный аргумент");

            Answer = response.Answer;
		}
	}
}
