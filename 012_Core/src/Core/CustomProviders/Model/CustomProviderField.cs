/*
 * One provider input; FieldMask picks the GUI field built for it, Values serves Enum masks and
 * HiddenValue serves Hidden masks.
 */
using System;
using System.Collections.Generic;

namespace Core.CustomProviders.Model
{
	[Serializable]
	public class CustomProviderField
	{
		public string Name { get; set; }

		public string Key { get; set; }

		public MaskType FieldMask { get; set; }

		public bool IsRequare { get; set; }

		public Dictionary<string, string> Values { get; set; }

		public string HiddenValue { get; set; }
	}
}
