/*
 * Provider definition read by CustomProvidersHelper; the image bytes sit in a [NonSerialized]
 * field, so serialized copies drop them and Image comes back null.
 */
using System;
using System.Collections.Generic;

namespace Core.CustomProviders.Model
{
	[Serializable]
	public class CustomProvider
	{
		[NonSerialized]
		private byte[] image;

		public string Name { get; set; }

		public string ProviderId { get; set; }

		public string GroupCode { get; set; }

		public List<CustomProviderField> Fileds { get; set; }

		public byte[] Image
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
			}
		}
	}	
}
