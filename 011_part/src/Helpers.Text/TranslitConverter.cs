using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Helpers.Tracing;
using Microsoft.Win32;

namespace Helpers.Text
{
	public static class TranslitConverter
	{
		private static Dictionary<String, String> EtoR;
		private static Dictionary<String, String> RtoE;

		static TranslitConverter()
		{
			EtoR = new Dictionary<String, String>();
			EtoR.Add("a", "а");
			EtoR.Add("b", "б");
			EtoR.Add("v", "в");
			EtoR.Add("w", "в");
			EtoR.Add("g", "г");
			EtoR.Add("d", "д");
			EtoR.Add("e", "е");
			EtoR.Add("yo", "ё");
			EtoR.Add("jo", "ё");
			EtoR.Add("io", "ё");
			EtoR.Add("zh", "ж");
			EtoR.Add("j", "ж");
			EtoR.Add("z", "з");
			EtoR.Add("i", "и");
			EtoR.Add("k", "к");
			EtoR.Add("l", "л");
			EtoR.Add("m", "м");
			EtoR.Add("n", "н");
			EtoR.Add("o", "о");
			EtoR.Add("p", "п");
			EtoR.Add("r", "р");
			EtoR.Add("s", "с");
			EtoR.Add("t", "т");
			EtoR.Add("u", "у");
			EtoR.Add("f", "ф");
			EtoR.Add("h", "х");
			EtoR.Add("kh", "х");
			EtoR.Add("c", "ц");
			EtoR.Add("tc", "ц");
			EtoR.Add("ch", "ч");
			EtoR.Add("sh", "ш");
			EtoR.Add("sch", "щ");
			EtoR.Add("y", "ы");
			EtoR.Add("'", "ь");
			EtoR.Add("yu", "ю");
			EtoR.Add("ju", "ю");
			EtoR.Add("iu", "ю");
			EtoR.Add("ya", "я");

			RtoE = new Dictionary<String, String>();
			RtoE.Add("а", "a");
			RtoE.Add("б", "b");
			RtoE.Add("в", "v");
			RtoE.Add("г", "g");
			RtoE.Add("д", "d");
			RtoE.Add("е", "e");
			RtoE.Add("ё", "jo");
			RtoE.Add("ж", "zh");
			RtoE.Add("з", "z");
			RtoE.Add("и", "i");
			RtoE.Add("к", "k");
			RtoE.Add("л", "l");
			RtoE.Add("м", "m");
			RtoE.Add("н", "n");
			RtoE.Add("о", "o");
			RtoE.Add("п", "p");
			RtoE.Add("р", "r");
			RtoE.Add("с", "s");
			RtoE.Add("т", "t");
			RtoE.Add("у", "u");
			RtoE.Add("ф", "f");
			RtoE.Add("х", "h");
			RtoE.Add("ц", "c");
			RtoE.Add("ч", "ch");
			RtoE.Add("ш", "sh");
			RtoE.Add("щ", "sch");
			RtoE.Add("ъ", "'");
			RtoE.Add("ы", "y");
			RtoE.Add("ь", "'");
			RtoE.Add("ю", "iu");
			RtoE.Add("я", "ya");
		}

		public static Boolean ConvertWord(String input, out String output)
		{
			output = String.Empty;
			Boolean IsEN = false;
			char[] chars = input.ToLower().ToCharArray();
			for (int i = 0; i < chars.Length; i++)
			{
				Boolean isLatin = chars[i] >= 'a' && chars[i] <= 'z';
				if (i == 0)
				{
					if (isLatin)
						IsEN = true;
				}
				else
					if (isLatin != IsEN)
						return false;
			}
			if (IsEN)
				return ConvertWordToRussian(input, out output);
			else
				return ConvertWordToEnglish(input, out output);
		}

		public static Boolean ConvertWordToRussian(String engWord, out String rusWord)
		{
			String Text = rusWord = String.Empty;
			engWord = engWord.ToLower().Replace(" ", String.Empty);
			Boolean err = false;
			while (!err && engWord.Length > 0)
			{
				if (engWord.Length >= 3 && TryToConvertCharEtoR(SubStr(3, engWord), out Text))
				{
					engWord = engWord.Substring(3, engWord.Length - 3);
					rusWord += Text;
				}
				else
					if (engWord.Length >= 2 && TryToConvertCharEtoR(SubStr(2, engWord), out Text))
					{
						engWord = engWord.Substring(2, engWord.Length - 2);
						rusWord += Text;
					}
					else
						if (engWord.Length >= 1 && TryToConvertCharEtoR(SubStr(1, engWord), out Text))
						{
							engWord = engWord.Substring(1, engWord.Length - 1);
							rusWord += Text;
						}
						else
							err = true;
			}

			if (err)
			{
				rusWord = String.Empty;
				return false;
			}
			return true;
		}

		public static Boolean ConvertWordToEnglish(String rusWord, out String engWord)
		{
			String Text = engWord = String.Empty;
			rusWord = rusWord.ToLower().Replace(" ", String.Empty);
			Boolean err = false;
			while (!err && rusWord.Length > 0)
			{
				if (rusWord.Length >= 1 && TryToConvertCharRtoE(SubStr(1, rusWord), out Text))
				{
					rusWord = rusWord.Substring(1, rusWord.Length - 1);
					engWord += Text;
				}
				else
					err = true;
			}

			if (err)
			{
				engWord = String.Empty;
				return false;
			}

			return true;
		}

		private static string SubStr(int c, string s)
		{
			return s.Substring(0, c);
		}

		private static Boolean TryToConvertCharEtoR(String Eng, out String Rus)
		{
			Rus = String.Empty;
			return EtoR.TryGetValue(Eng, out Rus);
		}

		private static Boolean TryToConvertCharRtoE(String Rus, out String Eng)
		{
			Eng = String.Empty;
			return RtoE.TryGetValue(Rus, out Eng);
		}
	}
}
