using System.ComponentModel;

namespace Network.Types
{
    /// <summary>
    /// Регистрация модема в сети: значения 0-5 - коды stat ответа +CREG
    /// </summary>
    public enum GSMStateEnum
    {
        [Description("Модем не зарегистрирован в сети")]
        NotRegistered = 0,

        [Description("Модем зарегистрирован в домашней сети")]
        Registered = 1,

        [Description("Модем ищет сеть")]
        Locking = 2,

        [Description("В регистрации отказано: доступны только экстренные вызовы")]
        EmergencyOnly = 3,

        [Description("Состояние регистрации неизвестно")]
        Unknown = 4,

        [Description("Модем зарегистрирован в роуминге")]
        Roaming = 5,

        [Description("Модем дал нераспознанный ответ")]
        UnrecognizedResponse,

        [Description("Модем не отвечает")]
        NoResponse
    }
}
