/*
 * Turns text into a QR code and repacks its module matrix into the byte layout a given printer
 * family expects. QRCodePrintersFactory encodes the text and flattens the matrix row by row into
 * one 0/1 byte per module. It then picks a layout class by the settings type and passes the margin
 * from GetQRCodeOffset. Each layout class computes Width, Height and QrData once in its
 * constructor and exposes them read-only.
 */
using System;
using System.Linq;
using Gma.QrCodeNet.Encoding;
using hardware.Common.Enums;
using hardware.Common.Printers.Settings;
using hardware.Common.Printers.Settings.Concrete;

namespace hardware.Common.QRCode
{
    /// <summary>
    /// Row-major raster layout: each module row becomes bytes, most significant bit first. The
    /// bytes are doubled horizontally, and every row is written twice for vertical doubling, after
    /// leftMarging zero bytes.
    /// </summary>
    public class QrDataGeneral : IQrData
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] QrData { get; private set; }

        public QrDataGeneral(int qrWidth, int leftMarging, byte[] qrdata)
        {
            // Bytes needed per unpadded row; the next lines round it up, and later the width
            // doubles and the margin is added.
            var actualQrDataWidth = qrWidth >> 3;           //full width bytes      
            var actualQrDataHeight = qrWidth;               //height nostretch

            var resultQrDataWidth = leftMarging;
            if ((qrWidth % 8) > 0) actualQrDataWidth++;
            // For qrWidth 21 and margin 12, 21 >> 3 is 2, which rounds up to 3; Width is 12 + 6 =
            // 18, Height is 42, and QrData has 756 bytes.
            Width = resultQrDataWidth += actualQrDataWidth << 1;
            Height = actualQrDataHeight << 1;
            QrData=new byte[Height*Width];
            byte byte0,byte1;
            // qri walks the flat input matrix and never resets, because the input rows are stored
            // back to back.
            int qri = 0, index = 0;
            for (var actualString = 0; actualString < actualQrDataHeight; actualString++)
            {
                for (int j = 0; j < leftMarging; j++)
                {
                    // Fills the margin in both the current row and the duplicate row one Width
                    // further on.
                    QrData[index] = QrData[index + Width] = 0;
                    index++;
                }
                //получаем побайтно
                for (int actualByte = 0; actualByte < actualQrDataWidth; actualByte++)
                {
                    int tempbyte = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        // Bits past the last module of a row stay zero, so a 21-module row leaves
                        // the low 3 bits of its third byte clear.
                        if ((actualByte << 3) + bit < qrWidth)
                        {
                            if (qrdata[qri] == 1)
                                tempbyte = tempbyte | (1 << (7 - bit));
                            else
                                tempbyte = tempbyte & (0xFF ^ (1 << (7 - bit)));
                            qri++;
                        }
                    }
                    firstByteX2((byte)tempbyte, out byte0, out byte1);
                    QrData[index] = byte0;
                    // The same pair is stored at index + Width, making the next output row an
                    // exact copy of this one.
                    QrData[index + Width] = byte0;
                    index++;
                    QrData[index] = byte1;
                    QrData[index + Width] = byte1;
                    index++;
                }
                // Skips the duplicate row that the writes above already filled, so index lands on
                // the next even row.
                index += Width;
            }
        }

        /// <summary>
        /// Spreads 8 bits over 16 by turning bit i into bits 2i and 2i+1, then splits the result
        /// high byte first. For example 0x81 gives 0xC003, so first is 0xC0 and second is 0x03.
        /// </summary>
        private void firstByteX2(byte input_byte, out byte first, out byte second)
        {

            first = second = 0;

            ushort result = 0;

            for (int i = 0; i < 8; i++)
                if (((input_byte >> i) & 1) == 1)
                {
                    result |= (ushort)(3 << (2 * i));
                }
            first = (byte)((result >> 8) & 0xFF);
            second = (byte)((result) & 0xFF);

        }
    }

    /// <summary>
    /// Column-oriented layout: each output byte holds 8 vertically adjacent modules of one column.
    /// Each such byte is widened to two bytes stacked vertically, and each column is repeated three
    /// times horizontally.
    /// </summary>
    public class QrDataTG24 : IQrData
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] QrData { get; private set; }

        public QrDataTG24(int qrWidth, int leftMarging, byte[] qrdata)
        {
            int index = 0;
            byte byte0, byte1;
            const int bitstretch = 1;
            var actualQrDataWidth = qrWidth;                    //width original
            // Number of 8-row bands needed to cover all rows, rounded up on the next line.
            var actualQrDataHeight = qrWidth >> 3;              //full height bytes
            if ((qrWidth % 8)>0) actualQrDataHeight++;
            // For qrWidth 21 there are 3 bands, so Height is 3 * 2 + 1 = 7 and Width is 63. Only
            // rows 0 to 5 are written, so the last row stays zero.
            Height = (actualQrDataHeight << 1) + bitstretch;    //height x2 + stretch double
            Width = actualQrDataWidth * 3 ;                     //width stetch x3
            QrData = new byte[Height * Width];
            for (int actualByte = 0; actualByte < actualQrDataHeight; actualByte += bitstretch)
            {
                for (int actualString = 0; actualString < actualQrDataWidth; actualString++)
                {
                    for (int byteStretch = 0; byteStretch < bitstretch; byteStretch++)
                    {
                        // First module row of the current band; bit b of the built byte comes from
                        // row qri + b.
                        var qri = (actualByte + byteStretch) << 3;
                        int tempbyte = 0;
                        for (int bit = 0; bit < 8; bit++)
                        {
                            // Reads row qri + bit and column actualString from the row-major
                            // input; the range check leaves bits beyond the last row at zero.
                            if ((qri + bit < qrWidth) && qrdata[(qri + bit) * actualQrDataWidth + actualString] == 1)
                            {
                                    tempbyte = tempbyte | (1 << (7 - bit));
                            }
                        }
                        firstByteX2((byte)tempbyte, out byte0, out byte1);
                        {
                            QrData[index] = byte0;
                            // The high half of the widened byte goes in this row and the low half
                            // in the row below, so one band takes two output rows.
                            QrData[index + Width] = byte1;
                            index++;
                            QrData[index] = byte0;
                            QrData[index + Width] = byte1;
                            index++;
                            QrData[index] = byte0;
                            QrData[index + Width] = byte1;
                            index++;
                        }
                    }
                }
                // Moves past the lower row of the pair, which the writes at index + Width already
                // filled.
                index += Width;
            }
        }

        /// <summary>
        /// Same bit doubling as in QrDataGeneral: bit i becomes bits 2i and 2i+1, high byte
        /// returned first.
        /// </summary>
        private void firstByteX2(byte input_byte, out byte first, out byte second)
        {

            first = second = 0;

            ushort result = 0;

            for (int i = 0; i < 8; i++)
                if (((input_byte >> i) & 1) == 1)
                {
                    result |= (ushort)(3 << (2 * i));
                }
            first = (byte)((result >> 8) & 0xFF);
            second = (byte)((result) & 0xFF);

        }

    }


    /// <summary>
    /// No repacking: width and height both equal the module count, and QrData is a copy of the
    /// one-byte-per-module input.
    /// </summary>
    public class QrDataAV268 : IQrData
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] QrData { get; private set; }

        public QrDataAV268(int qrWidth, int leftMarging, byte[] qrdata)
        {
            Width = Height = qrWidth;
            QrData = qrdata.ToArray();
        }
    }

    /// <summary>
    /// Same row-major scheme as QrDataGeneral, but each packed byte is widened four times
    /// horizontally; rows are still doubled vertically.
    /// </summary>
    public class QrDataChinaMSD347 :IQrData
    {
        public int Width { get; private set; }
        public int Height { get; private set; }
        public byte[] QrData { get; private set; }

        public QrDataChinaMSD347(int qrWidth, int leftMarging, byte[] qrdata)
        {
            // ширина в байтах данных qr-кода
            var actualQrDataWidth = qrWidth >> 3;
            // высота - число точек
            var actualQrDataHeight = qrWidth;
            // Размер qr-кода с отступом
            var resultQrDataWidth = leftMarging;
            if ((qrWidth % 8) > 0) actualQrDataWidth++;
            // For qrWidth 21 and margin 12, three packed bytes per row become 12, so Width is 24,
            // Height is 42, and QrData holds 1008 bytes.
            Width = resultQrDataWidth += actualQrDataWidth << 2;                     //full with original qr + stretch to 4 width
            Height = actualQrDataHeight << 1;                       //height original qr + stretch to 2 width

            QrData = new byte[Height * Width];
            byte byte0, byte1, byte2, byte3;
            int qri = 0, index = 0;
            for (var actualString = 0; actualString < actualQrDataHeight; actualString++)
            {
                for (int j = 0; j < leftMarging; j++)
                {
                    QrData[index] = QrData[index + Width] = 0;
                    index++;
                }
                //получаем побайтно
                for (int actualByte = 0; actualByte < actualQrDataWidth; actualByte++)
                {
                    int tempbyte = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        if ((actualByte << 3) + bit < qrWidth)
                        {
                            if (qrdata[qri] == 1)
                                tempbyte = tempbyte | (1 << (7 - bit));
                            else
                                tempbyte = tempbyte & (0xFF ^ (1 << (7 - bit)));
                            qri++;
                        }
                    }
                    // The four bytes come out high part first and are written to both this row and
                    // its duplicate one Width further on.
                    firstByteX4((byte)tempbyte, out byte0, out byte1, out byte2, out byte3);
                    QrData[index] = byte0;
                    QrData[index + Width] = byte0;
                    index++;
                    QrData[index] = byte1;
                    QrData[index + Width] = byte1;
                    index++;
                    QrData[index] = byte2;
                    QrData[index + Width] = byte2;
                    index++;
                    QrData[index] = byte3;
                    QrData[index + Width] = byte3;
                    index++;
                }
                index += Width;
            }

        }
        private void firstByteX2(byte input_byte, out byte first, out byte second)
        {

            first = second = 0;

            ushort result = 0;

            for (int i = 0; i < 8; i++)
                if (((input_byte >> i) & 1) == 1)
                {
                    result |= (ushort)(3 << (2 * i));
                }
            first = (byte)((result >> 8) & 0xFF);
            second = (byte)((result) & 0xFF);

        }
        /// <summary>
        /// Turns bit i into the 4-bit group at positions 4i to 4i+3 of a 32-bit value, then splits
        /// it high byte first. For example 0x81 gives 0xF000000F, which yields F0, 00, 00, 0F.
        /// </summary>
        private void firstByteX4(byte input_byte, out byte first, out byte second, out byte third, out byte fourth)
        {
            first = second = third = fourth = 0;

            ulong result = 0;

            for (int i = 0; i < 8; i++)
                if (((input_byte >> i) & 1) == 1)
                {
                    ulong mask = ((ulong)15) << (4 * i);
                    result |= mask;
                }
            first = (byte)((result >> 24) & 0xFF);
            second = (byte)((result >> 16) & 0xFF);
            third = (byte)((result >> 8) & 0xFF);
            fourth = (byte)(result & 0xFF);

        }

    }

    public static class QRCodePrintersFactory
    {
        /// <summary>
        /// Null settings give error correction level Q, margin 12 and the QrDataGeneral layout. An
        /// Av268PrinterSettings instance gets level L and the unpacked layout, and
        /// CustomTG2480Settings gets the column layout.
        /// </summary>
        public static IQrData GetQRData(string text, PrinterSettings settings)
        {
            var corrlvl = ErrorCorrectionLevel.Q;

            if (settings is Av268PrinterSettings)
                corrlvl = ErrorCorrectionLevel.L;
            var code = new QrEncoder(corrlvl).Encode(text);
            var width = code.Matrix.Width;
            // The matrix is square, so width * width entries are enough; entry row * width + col
            // holds 1 for a set module and 0 otherwise.
            var qrdata = new Byte[width * width];
            for (int row = 0; row < width; row++)
                for (int col = 0; col < width; col++)
                    qrdata[row*width+col] = (byte)(code.Matrix.InternalArray[row, col] ? 1 : 0);
            // The per-model offset comes from the virtual GetQRCodeOffset, so a subclass override
            // decides the margin passed to the layout class.
            var leftMarging = settings != null ? settings.GetQRCodeOffset() : 12;
            if (settings is CustomTG2480Settings)
                return new QrDataTG24(width, leftMarging, qrdata);
            
            if (settings is Av268PrinterSettings)
                return new QrDataAV268(width, leftMarging, qrdata);
            return new QrDataGeneral(width, leftMarging, qrdata);
        }
    }
}
