using System.ComponentModel;

namespace Cashregisters.TerminalFA.Types
{
    /// <summary>
    /// Код ошибки из ответа кассы (второй байт данных ответа, когда первый не 0).
    /// 0x15 и 0x16 - коды ФН; прочие значения код драйвера не задает, они приняты здесь.
    /// </summary>
    public enum ErrorCode : byte
    {
        [Description("Нет ошибок")]
        OK = 0x00,

        [Description("Принтер кассы в неверном состоянии")]
        WrongStatePrinter = 0x20,

        [Description("Нет связи с фискальным накопителем")]
        FiscalStorageNoConnect = 0x21,

        [Description("Превышено время ожидания передачи сообщения в ОФД")]
        WaitingTimeExceeded = 0x15,

        [Description("Продолжительность смены более 24 часов")]
        Session24 = 0x16,

        [Description("Неизвестная ошибка кассы")]
        UnknownError = 0xFF
    }
}
