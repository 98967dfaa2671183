/*
 * Splits a complete frame into type byte, number byte and the payload between header and stop
 * byte.
 */
using System.Linq;
using KitPos.Enums;

namespace KitPos.Helpers
{
    public static class ResponseParser
    {
        public static CashlessAnswer GetAnswer(byte[] answerBytes)
        {
            return new CashlessAnswer((AnswerType)answerBytes[1], answerBytes[2], answerBytes.Skip(5).Take(answerBytes.Length - 6).ToArray());
        }
    }
}
