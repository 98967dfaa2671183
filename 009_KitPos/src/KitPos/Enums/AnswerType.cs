namespace KitPos.Enums
{
    /// <summary>
    /// Типы ответов с безналичного ридера
    /// </summary>
    public enum AnswerType : byte
    {   
        /// <summary>
        /// Подключиться к серверу
        /// </summary>
        ServerConnect = 0x43,

        /// <summary>
        /// Отключиться от сервера
        /// </summary>
        ServerDisconnect = 0x58,

        /// <summary>
        /// Прочитать данные с сервера
        /// </summary>
        ServerRead = 0x52,

        /// <summary>
        /// Записать данные на сервер
        /// </summary>
        ServerWrite = 0x53,

        /// <summary>
        /// Ожидание ответа от сервера
        /// </summary>
        ServerWait = 0x57,

        /// <summary>
        /// Ответ на запрос информации
        /// </summary>
        Debug = 0x3F,

        /// <summary>
        /// Ответ на команду
        /// </summary>
        Answer = 0x3E,

        /// <summary>
        /// Сигнализация о событии
        /// </summary>
        SetValue = 0x3D
    }
}
