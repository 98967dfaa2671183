using System.ComponentModel;

namespace Network.Types
{
    /// <summary>
    /// Оператор SIM-карты модема
    /// </summary>
    public enum CellularProviderEnum
    {
        [Description("Не определен")]
        Undefined,

        [Description("МТС")]
        MTS,

        [Description("Мегафон")]
        Megafon,

        [Description("Билайн")]
        Beeline,

        [Description("Теле2")]
        Tele2
    }
}
