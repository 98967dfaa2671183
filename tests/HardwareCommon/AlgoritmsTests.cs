using System.Text;
using hardware.Common.Algoritms;
using Xunit;

namespace Tests.HardwareCommon
{
	public class AlgoritmsTests
	{
		[Fact]
		public void Crc16CcittOfCheckString()
		{
			var data = Encoding.ASCII.GetBytes("123456789");
			Assert.Equal(0x29B1, new Crc16Ccitt(InitialCrcValue.NonZero1).ComputeChecksum(data));
			Assert.Equal(0x31C3, new Crc16Ccitt(InitialCrcValue.Zeros).ComputeChecksum(data));
		}

		[Fact]
		public void BcdBothWays()
		{
			Assert.Equal(new byte[] { 0x00, 0x12, 0x34 }, BCDConverter.ConvertToBCD(1234, 3));
			Assert.Equal(1234, BCDConverter.ToInt(new byte[] { 0x00, 0x12, 0x34 }));
			Assert.Equal(99123456789L, BCDConverter.ToLong(new byte[] { 0x09, 0x91, 0x23, 0x45, 0x67, 0x89 }));
			Assert.Equal(Encoding.ASCII.GetBytes("00042"), BCDConverter.ToByteCharArray(42, 5, '0'));
		}
	}
}
