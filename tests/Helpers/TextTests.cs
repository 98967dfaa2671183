using Helpers.Converters;
using Helpers.Parsers;
using Helpers.Text;
using Xunit;

namespace Tests.Helpers
{
	public class TextTests
	{
		[Fact]
		public void DecimalParserTakesCommaAndDot()
		{
			Assert.Equal(1234.5m, DecimalParser.Parse("1 234,50"));
			Assert.Equal(15.99m, DecimalParser.Parse("15.99"));
			Assert.True(DecimalParser.IsDecimalValue("100,00"));
			Assert.False(DecimalParser.IsDecimalValue("сто"));
		}

		[Fact]
		public void MaskFormatting()
		{
			Assert.Equal("1234-5678-1234-5678", MaskFormatter.ToMask("1234567812345678", "XXXX-XXXX-XXXX-XXXX"));
		}

		[Fact]
		public void RegexHelperTellsDigitsOnlyPatterns()
		{
			Assert.True(RegexHelper.IsOnlyDigits(@"^\d{10}$"));
			Assert.True(RegexHelper.IsOnlyDigits(@"^\d{1,6}$"));
			Assert.False(RegexHelper.IsOnlyDigits(@"^.{1,32}$"));
		}

		[Fact]
		public void StringParserAsPaymentExtData()
		{
			var parser = new StringParser("asbj=1;sbj=77;CashlessSum=150,00");
			Assert.Equal("77", parser.GetParamValue("sbj"));
			Assert.Equal("150,00", parser.GetParamValue("CashlessSum"));
			Assert.Null(parser.GetParamValue("fd"));
		}

		[Fact]
		public void TranslitConverterForProviderSearch()
		{
			string translit;
			Assert.True(TranslitConverter.ConvertWord("mts", out translit));
			Assert.Equal("мтс", translit);
			Assert.True(TranslitConverter.ConvertWord("Мегафон", out translit));
			Assert.Equal("megafon", translit);
			Assert.False(TranslitConverter.ConvertWord("mтс", out translit));
		}
	}
}
