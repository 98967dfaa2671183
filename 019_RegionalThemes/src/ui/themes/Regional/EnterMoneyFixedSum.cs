namespace ui.themes.Regional
{
	/// <summary>
	/// Внесение денег на фиксированную сумму
	/// </summary>
	public class EnterMoneyFixedSum : EnterMoney
	{
	}
}
