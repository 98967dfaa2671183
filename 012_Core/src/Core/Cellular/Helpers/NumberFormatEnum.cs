/*
 * Names number formats, with Unknown as the zero default.
 */
namespace Core.Cellular.Helpers {
    public enum NumberFormatEnum {
        Unknown = 0,
        Digit10 = 1,
        Digit11 = 2,
        Readable = 3,
    }
}
