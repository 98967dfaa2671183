using BellaTro.Static;

namespace ui.advert.NormeVo
{
	/// <summary>
	/// «12/24»: двенадцать чисел из двадцати четырех
	/// </summary>
	public class Loto12x24 : NumbersGamePage
	{
		public Loto12x24()
			: base(LotteryDraws.Loto12x24Draw, null, LotteryDraws.Loto12x24Draw.FieldSize, LotteryDraws.Loto12x24Draw.MinCombinationLength, LotteryDraws.Loto12x24Draw.MaxCombinationLength,
				"Выберите 12 чисел из 24. В тираже выпадает 12 чисел; выигрывают билеты, у которых совпало много чисел или не совпало ни одного.")
		{
		}
	}
}
