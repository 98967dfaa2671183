using BellaTro.Enums;

namespace BellaTro.Helpers
{
    public static class GameHelper
    {
        /// <summary>
        /// Номер специального (новогоднего) тиража «Русского лото»; 0 - его нет
        /// </summary>
        public static long RusLotoSpecialDrawNumber { get; set; }

        /// <summary>
        /// Бинго-игры продают заранее сгенерированные билеты, а не выбранную комбинацию
        /// </summary>
        public static bool ItsBingoGame(NormeVoGame game)
        {
            switch (game)
            {
                case NormeVoGame.RusLoto:
                case NormeVoGame.Bingo75:
                case NormeVoGame.House:
                case NormeVoGame.GoldenShoe:
                case NormeVoGame.Loto6x36:
                    return true;
                default:
                    return false;
            }
        }
    }
}
