/*
 * Builds request frames for the dispenser. Purge, ROM version, the two tests and status are fixed
 * byte arrays. Dispense frames are EOT, ID, STX, a command byte, two ASCII digits per count and
 * ETX, followed by an XOR checksum over all the preceding bytes.
 */
using System.Linq;

namespace Galratix
{
    public class GalratixCommadBuilder
    {
        private byte EOT = 0x04;
        private byte ID = 0x50;
        private byte STX = 0x02;
        private byte ETX = 0x03;       



        /// <summary>
        /// Because this is a plain XOR of every byte, a frame XORed together with its checksum byte
        /// gives zero.
        /// </summary>
        private byte GetCRC(byte[] array)
        {
            byte CRC = 0;
            foreach (byte b in array)
                CRC ^= b;
            return CRC;
        }


        public byte[] Purge()
        {
            return new byte[]{ 0x04, 0x50, 0x02, 0x44, 0x03, 0x11 };
        }

        public byte[] DispenseUpper(int count)
        {
            // The count becomes two ASCII digits, tens then units: 7 gives 0x30 and 0x37, and 25
            // gives 0x32 and 0x35.
            int firstDigit =  (0x30 + count/10);
            int secondDigit = (0x30 + count%10);
            byte[] req = new byte[] { EOT, ID, STX, 0x45, (byte)firstDigit, (byte)secondDigit, ETX  };
            byte chk = GetCRC(req);
            return req.Concat(new byte[] { chk }).ToArray();
            
        }

        public byte[] DispenseLower(int count)
        {
            int firstDigit = (0x30 + count / 10);
            int secondDigit = (0x30 + count % 10);
            byte[] req = new byte[] { EOT, ID, STX, 0x55, (byte)firstDigit, (byte)secondDigit, ETX };
            byte chk = GetCRC(req);
            return req.Concat(new byte[] { chk }).ToArray();
        }

        /// <summary>
        /// Both counts are encoded the same way, upper first, under one command byte and one
        /// checksum.
        /// </summary>
        public byte[] DispenseUpperAndLower(int upper_count, int lower_count)
        {
            int upper_count_firstDigit = (0x30 + upper_count / 10);
            int upper_count_secondDigit = (0x30 + upper_count % 10);
            int lower_count_firstDigit = (0x30 + lower_count / 10);
            int lower_count_secondDigit = (0x30 + lower_count % 10);
            byte[] req = new byte[] { EOT, ID, STX, 0x56, (byte)upper_count_firstDigit, (byte)upper_count_secondDigit,(byte)lower_count_firstDigit, (byte)lower_count_secondDigit, ETX };
            byte chk = GetCRC(req);
            return req.Concat(new byte[] { chk }).ToArray();
        }


        public byte[] GetRomVersion()
        {
            // Unlike the other fixed frames, this one starts with 0x06 before the 0x04 byte.
            return new byte[] { 0x06, 0x04, 0x50, 0x02, 0x47, 0x03, 0x12 };
        }

        public byte[] TestUpperDispense()
        {
            return new byte[] { 0x04, 0x50, 0x02, 0x76, 0x03, 0x23 };
        }

        public byte[] TestLowerDispense()
        {            
            return new byte[] { 0x04, 0x50, 0x02, 0x77, 0x03, 0x22 };
        }

        public byte[] GetStatus()
        {
            return new byte[] { 0x04 ,0x50 ,0x02 ,0x46, 0x03 ,0x13 };
        }
    }
}
