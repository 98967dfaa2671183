namespace ui.Shared.Structs
{
    /// <summary>
    /// Раздел страницы с информацией.
    /// </summary>
    public enum InformationSectionEnum
    {
        /// <summary>
        /// О программе.
        /// </summary>
        AboutKiosk = 1,

        /// <summary>
        /// Предложения.
        /// </summary>
        Offer = 2,

        /// <summary>
        /// Для арендаторов.
        /// </summary>
        ForLandlords,

        /// <summary>
        /// Для рекламодателей.
        /// </summary>
        ForAdvertisers,

        /// <summary>
        /// О компании.
        /// </summary>
        AboutCompany,

        /// <summary>
        /// Для агентов.
        /// </summary>
        ForAgents,

        /// <summary>
        /// Про программу Умный киоск.
        /// </summary>
        AboutZenneTro,
    }
}
