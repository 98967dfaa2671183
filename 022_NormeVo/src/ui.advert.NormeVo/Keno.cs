using BellaTro.Static;

namespace ui.advert.NormeVo
{
	/// <summary>
	/// «КЕНО-Спортлото»: от одного до десяти чисел из восьмидесяти
	/// </summary>
	public class Keno : NumbersGamePage
	{
		public Keno()
			: base(LotteryDraws.KenoDraw, null, 80, 1, 10,
				"Выберите от 1 до 10 чисел из 80. В тираже выпадает 20 чисел; выигрыш зависит от того, сколько выбранных чисел совпало. Множитель увеличивает выигрыш, билет может участвовать в нескольких тиражах подряд.")
		{
		}
	}
}
