namespace ui.Shared.Texts
{
	public static class EnterNumberPageTexts
	{
		/// <summary>
		/// Вопрос о смене оператора, когда номер принадлежит другому оператору (MNP)
		/// </summary>
		public static string GetChangeOperatorText(string currentLabel, string detectedLabel)
		{
			return string.Format("Номер принадлежит оператору «{0}», а не «{1}». Изменить оператора?", detectedLabel, currentLabel);
		}
	}
}
