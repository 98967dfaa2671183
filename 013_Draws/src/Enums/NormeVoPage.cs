namespace BellaTro.Enums {
    /// <summary>
    /// Список вкладок
    /// </summary>
    public enum NormeVoPage {
        /// <summary>
        /// Index is first, so it is 0 and is the value of any unset field of this type.
        /// </summary>
        Index,
        Main,
        Cabinet,
        RusLoto,
        RusLotoSpecial,
    }
}
