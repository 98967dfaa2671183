namespace Network
{
    /// <summary>
    /// Флаги перезагрузки модема: нужна ли она и поставлена ли задача сторожевому таймеру
    /// </summary>
    public class ModemRebootController
    {
        public bool ResetIsNeed { get; set; }

        public bool ResetTaskFlag { get; set; }
    }
}
