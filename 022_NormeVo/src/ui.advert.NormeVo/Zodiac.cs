using BellaTro.Static;

namespace ui.advert.NormeVo
{
	/// <summary>
	/// «Зодиак»: один знак из двенадцати
	/// </summary>
	public class Zodiac : NumbersGamePage
	{
		public Zodiac()
			: base(LotteryDraws.ZodiacDraw, LotteryDraws.ZodiacDraw.OtherDraws, LotteryDraws.ZodiacDraw.FieldSize, LotteryDraws.ZodiacDraw.MinCombinationLength, LotteryDraws.ZodiacDraw.MaxCombinationLength,
				"Выберите один из двенадцати знаков зодиака (1 — Овен, 12 — Рыбы). Выигрывает билет, знак которого выпадет в тираже. Множитель увеличивает выигрыш, билет может участвовать в нескольких тиражах подряд.")
		{
		}
	}
}
