namespace GUIModel.Model.ProviderModel
{
    /// <summary>
    /// Вывод сообщения о том, что провайдер больше не работает
    /// </summary>
    public class DeadProvider
    {
        // Провайдер
        public ProviderElement Provider { get; set; }

        // Текст
        public string Text { get; set; }
    }
}
