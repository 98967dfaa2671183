/*
 * Holds recursive factorial helpers and LotteryFiscalCheck, the caption, text and QR payload that
 * the QRCode control reads.
 */
using System.Numerics;
using System.Windows;
using System.Drawing.Imaging;

namespace ui.advert.NormeVo.Helpers
{
    #region Логика лотереи

    /// <summary>Добавочные функции</summary>
    public static class LotteryMath
    {
        /// <summary>Фатториал</summary>
        public static BigInteger BigFactorial(BigInteger x)
        {
            // Recurses down to zero, e.g. 4 gives 4·3·2·1·1 = 24, and 0 gives 1.
            if (x != 0) { return x * BigFactorial(x - 1); }
            return 1;
        }


        /// <summary>Фатториал</summary>
        public static long Factorial(long x)
        {
            // Same recursion with long; 20! is the largest factorial that fits in a long.
            if (x != 0) { return x * Factorial(x - 1); }
            return 1;
        }
    }

    #endregion

    #region QR-code

    /// <summary>Фискальный чек</summary>
    public class LotteryFiscalCheck
    {
        /// <summary>Строка для генерации QR-кода</summary>
        public string QrString { get; private set; }
        /// <summary>Заголовок</summary>
        public string Caption { get; private set; }
        /// <summary>Текст</summary>
        public string Text { get; private set; }


        /// <summary>
        /// All three values are fixed here, because the setters are private.
        /// </summary>
        public LotteryFiscalCheck(string caption, string text, string qrstring)
        {
            Caption = caption;
            Text = text;
            QrString = qrstring;
        }
    }
    #endregion
}
