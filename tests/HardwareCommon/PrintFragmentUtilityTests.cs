using System;
using System.Linq;
using hardware.Common.Printers;
using hardware.Common.Printers.Fonts;
using hardware.Common.Printers.Formatting;
using Xunit;

namespace Tests.HardwareCommon
{
	public class PrintFragmentUtilityTests
	{
		[Fact]
		public void ReceiptMarkupBecomesFragments()
		{
			var fragments = PrintFragmentUtility.ParseText("<center><b>ЧЕК</b></center>\r\n<hr />Сумма<space />100,00\r\n<w2><h2>ИТОГ</h2></w2><barcode>4600000000000</barcode>");

			var bold = fragments[0];
			Assert.Equal("ЧЕК", bold.FragmentText);
			Assert.Equal(FontAttributes.Bold, bold.Attributes);
			Assert.Equal(PrintJustify.Center, bold.Justify);

			Assert.Equal(new[] { FragmentType.Text, FragmentType.Enter, FragmentType.Separator, FragmentType.Text, FragmentType.Space, FragmentType.Text, FragmentType.Enter, FragmentType.Text, FragmentType.Text },
				fragments.Select(f => f.FragmentType).ToArray());
			Assert.Equal(PrintJustify.Left, fragments[2].Justify);
			Assert.Equal("100,00", fragments[5].FragmentText);

			var big = fragments[7];
			Assert.Equal("ИТОГ", big.FragmentText);
			Assert.True(big.attrApplied(FontAttributes.DoubleWidth | FontAttributes.DoubleHeight));
			Assert.Equal(FontAttributes.BarCode, fragments[8].Attributes);
		}

		[Fact]
		public void UnbalancedOrUnknownTagsAreRejected()
		{
			Assert.ThrowsAny<Exception>(() => PrintFragmentUtility.ParseText("<b>ЧЕК"));
			Assert.ThrowsAny<Exception>(() => PrintFragmentUtility.ParseText("<b>ЧЕК</i>"));
			Assert.ThrowsAny<Exception>(() => PrintFragmentUtility.ParseText("<blink>ЧЕК</blink>"));
		}
	}
}
