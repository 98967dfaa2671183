using System.ComponentModel;

namespace BellaTro.Enums {
    /// <summary>
    /// Список игр. Не менять номера.
    /// </summary>
    public enum NormeVoGame : int {
        /// <summary>
        /// Пустое значение
        /// </summary>
        [Description("Не задано")]
        None = 0,

        /// <summary>
        /// Русское лото
        /// </summary>
        [Description("«Русское лото»")]
        RusLoto = 7103,

        /// <summary>
        /// Джокер
        /// </summary>
        [Description("«Джокер»")]
        Joker = 28102,

        /// <summary>
        /// Гослото «4/20»
        /// </summary>
        [Description("«Гослото «4 из 20»")]
        Loto4x20 = 4420,

        /// <summary>
        /// Бинго-75
        /// </summary>
        [Description("«Бинго-75»")]
        Bingo75 = 7175,

        /// <summary>
        /// Гослото «6 из 45»
        /// </summary>
        [Description("«Гослото «6 из 45»")]
        Loto6x45 = 5101,

        /// <summary>
        /// Спортлото Матчбол
        /// </summary>
        [Description("«Спортлото Матчбол»")]
        MatchBall = 5550,

        /// <summary>
        /// Гослото «5/36»
        /// </summary>
        [Description("«Гослото «5 из 36»")]
        Loto5x36 = 5536,

        /// <summary>
        /// Зодиак
        /// </summary>
        [Description("«Зодиак»")]
        Zodiac = 28005,

        /// <summary>
        /// Рапидо 3.0
        /// </summary>
        [Description("«Рапидо»")]
        Rapido = 5211,

        /// <summary>
        /// Рапидо 2.0
        /// </summary>
        [Description("«Рапидо 2.0»")]
        Rapido2 = 5212,

        /// <summary>
        /// 12/24
        /// </summary>
        [Description("«12/24»")]
        Loto12x24 = 28001,

        /// <summary>
        /// Дуэль
        /// </summary>
        [Description("«Дуэль»")]
        Duel = 28003,

        /// <summary>
        /// Топ 3
        /// </summary>
        [Description("«Топ-3»")]
        Top3 = 2177,

        /// <summary>
        /// Кено
        /// </summary>
        [Description("«КЕНО-Спортлото»")]
        Keno = 1124,

        /// <summary>
        /// Жилищная лотерея
        /// </summary>
        [Description("«Жилищная лотерея»")]
        House = 7105,

        /// <summary>
        /// 6 из 36
        /// </summary>
        [Description("«6 из 36»")]
        Loto6x36 = 7101,

        /// <summary>
        /// Золотая подкова
        /// </summary>
        [Description("«Золотая подкова»")]
        GoldenShoe = 7115,

        /// <summary>
        /// Гослото «7/49»
        /// </summary>
        [Description("«Гослото «7 из 49»")]
        Loto7x49 = 5150,
    }
}
