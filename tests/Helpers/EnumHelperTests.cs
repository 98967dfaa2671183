using System.ComponentModel;
using System.Linq;
using Helpers;
using Xunit;

namespace Tests.Helpers
{
	public class EnumHelperTests
	{
		private enum PaperSize
		{
			None,
			[Description("80 мм")]
			Width80
		}

		[Fact]
		public void DescriptionAndNames()
		{
			Assert.Equal("80 мм", PaperSize.Width80.GetTypeDescription());
			Assert.Equal("None", EnumHelper.GetTypeDescription(PaperSize.None));

			// Так выбирает модель устройства по имени hardware.Common ConverterType
			Assert.Equal(new[] { "None", "Width80" }, EnumHelper.GetValues(typeof(PaperSize)).ToArray());
			Assert.Equal(PaperSize.Width80, (PaperSize)EnumHelper.GetValueByName(typeof(PaperSize), "Width80"));
		}
	}
}
