/*
 * Provider set bound to a terminal; IsValid rejects only a zero TerminalId or a null Model, so an
 * empty provider list still counts as valid.
 */
using System;
using System.Collections.Generic;
using Core.Settings;

namespace Core.CustomProviders.Model
{
	[Serializable]
	public class CustomProvidersModel: IAutoValidate
	{
		/// <summary>
		/// Ид терминала
		/// </summary>
		public long TerminalId { get; set; }

		/// <summary>
		/// модель с провайдерами
		/// </summary>
		public List<CustomProvider> Model { get; set; }

		public bool IsValid
		{
			get
			{
				if (TerminalId == 0 || Model == null)
				{
					return false;
				}

				return true;
			}
		}
	}
}
