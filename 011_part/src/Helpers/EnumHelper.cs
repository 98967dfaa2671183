using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Helpers
{
	/// <summary>
	/// Описания и имена значений перечислений
	/// </summary>
	public static class EnumHelper
	{
		/// <summary>
		/// Текст атрибута Description значения, иначе его имя
		/// </summary>
		public static string GetTypeDescription(this Enum value)
		{
			var field = value.GetType().GetField(value.ToString());
			var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
			return attribute == null ? value.ToString() : attribute.Description;
		}

		/// <summary>
		/// Имена значений перечисления в порядке объявления
		/// </summary>
		public static IEnumerable<string> GetValues(Type enumType)
		{
			return Enum.GetNames(enumType);
		}

		public static object GetValueByName(Type enumType, string name)
		{
			return Enum.Parse(enumType, name);
		}
	}
}
