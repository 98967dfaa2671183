using ui.Shared.Controls;
using ui.themes.Regional.Controls.Windows;

namespace ui.themes.Regional.EnterNumber
{
	/// <summary>
	/// Ввод номера в теме: вопрос покупателю задается окном темы QuestionDlg
	/// </summary>
	public class QuestionNumberPage : NumberPage
	{
		public QuestionNumberPage(NumberInput input, params object[] buttons)
			: base(input, buttons)
		{
		}

		public override bool ConfirmAction(string message, string button1Text, string button2Text)
		{
			var dialog = new QuestionDlg(ActualWidth, message, button1Text, button2Text);
			dialog.ShowDialog();
			return dialog.Result;
		}
	}
}
