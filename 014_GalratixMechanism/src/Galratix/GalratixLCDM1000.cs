/*
 * Implements dispensing for one dispenser model by choosing an upper or lower dispense frame and
 * reading the dispensed count from the reply.
 */
using System;
using hardware.Common.Enums;
using System.IO.Ports;
using hardware.Common.PortSettings;
using Helpers.Tracing;

namespace Galratix
{
    public class GalratixLCDM1000 : BaseGalratix
    {
		public GalratixLCDM1000(string portName, int[] cassetesNominals, PortSettings portSettings) : base(portName, cassetesNominals, portSettings) { }


	
	     public override BillDispenserModel DispenserModel { get { return BillDispenserModel.GalratixLDCM1000; } }
                        
				


		public override int DispenseBills(int billsCount, int casseteNumber)
		{			
			// Если переданы некорректные параметры
			if (billsCount <= 0) throw new ArgumentException("Некорректное количество купюр");
			if (casseteNumber >= this.CassetesCount) throw new ArgumentException("Незвестная кассета");
            int dispensedCount = 0;
			// Cassette 0 uses the upper command, and any other accepted index uses the lower one.
			byte[] cmd = casseteNumber == 0 ? new GalratixCommadBuilder().DispenseUpper(billsCount) : new GalratixCommadBuilder().DispenseLower(billsCount);
			byte[] response = null;
			if (ExecuteCommand(this.Port, cmd, out response))
			{
				byte command = response[8];
				int cassete = response[9];
				// Reply bytes 4 and 5 are ASCII digits, so 0x31 and 0x32 give 1*10+2 = 12. A
				// failed exchange leaves the count at 0.
				int firstCountDigit = (response[4] - 0x30);
				int secondCountDigit = (response[5] - 0x30);
				dispensedCount = firstCountDigit * 10 + secondCountDigit;
			}
			
			return dispensedCount;
		}
		      

       
    }
   
}
