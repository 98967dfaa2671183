namespace Core.Finances.Payments.Helpers
{
    /// <summary>
    /// A plain holder. Both properties stay null until they are assigned.
    /// </summary>
    internal class ProviderNumber
    {
        /// <summary>
        /// Идентификатор провайдера
        /// </summary>
        public string ProviderId { get; set; }

        /// <summary>
        /// Реквизиты
        /// </summary>
        public string Requisites { get; set; }
    }
}
