using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GUIModel.Model;
using GUIModel.Model.ProviderModel.Fields;
using ui.Shared.Helpers;
using ui.Shared.PageInterfaces;
using ui.Shared.Structs;

namespace ui.Shared.Controls
{
	/// <summary>
	/// Что вводится на странице номера
	/// </summary>
	public enum NumberInput
	{
		/// <summary>
		/// Номер мобильного телефона из 10 цифр
		/// </summary>
		Phone,

		/// <summary>
		/// Номер счета из цифр
		/// </summary>
		Digits,

		/// <summary>
		/// Произвольный реквизит
		/// </summary>
		Text,

		/// <summary>
		/// Все поля провайдера: key=value;key2=value2;
		/// </summary>
		Fields,

		/// <summary>
		/// Адрес электронной почты
		/// </summary>
		Mail
	}

	/// <summary>
	/// Страница ввода номера или реквизитов провайдера для тем: поля, экранная клавиатура, кнопки навигации
	/// </summary>
	public class NumberPage : KioskPage, IEnterNumberPage, IEnterContactPhone, IEMailPage
	{
		private const int PhoneLength = 10;

		private readonly NumberInput input;
		private readonly Image providerImage = new Image { Height = 64 };
		private readonly TextBlock providerText = new TextBlock { FontSize = 24, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(10, 0, 0, 0) };
		private readonly TextBlock warningText = new TextBlock { FontSize = 20, Foreground = Brushes.Red, TextWrapping = TextWrapping.Wrap };
		private readonly StackPanel fieldsPanel = new StackPanel();
		private readonly KeyboardControl keyboard = new KeyboardControl();
		private TextBox current;

		public event Action<string> OnPhoneIsFilled;

		/// <summary>
		/// Содержимое страницы сверху вниз
		/// </summary>
		protected StackPanel Body { get; private set; }

		/// <param name="input">Что вводится</param>
		/// <param name="buttons">Кнопки страницы: текст и NavigationBarButton или ControlButton</param>
		public NumberPage(NumberInput input, params object[] buttons)
		{
			this.input = input;

			var header = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Center };
			header.Children.Add(providerImage);
			header.Children.Add(providerText);

			var erase = new Button { Content = "<- Стереть", HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(5), Padding = new Thickness(20, 10, 20, 10) };
			erase.Click += Erase_Click;

			Body = new StackPanel { Margin = new Thickness(20) };
			StackPanel page = Body;
			page.Children.Add(header);
			page.Children.Add(fieldsPanel);
			page.Children.Add(warningText);
			page.Children.Add(keyboard);
			page.Children.Add(erase);
			page.Children.Add(Buttons(buttons));
			Content = page;

			keyboard.IsVisibleEnterButton = false;
			keyboard.KeyboardClick += Keyboard_KeyboardClick;

			if (input != NumberInput.Fields)
			{
				AddField(input == NumberInput.Mail ? "Адрес электронной почты" : "Номер", null);
			}
		}

		public void SetProvider(ProviderElement provider)
		{
			providerText.Text = provider.UIElement.Label;
			providerImage.Source = BitmapLoader.GetProviderImage(provider.UIElement.Image);

			IList<IField> fields = provider.Provider.Fields ?? new List<IField>();
			if (input == NumberInput.Fields)
			{
				fieldsPanel.Children.Clear();
				current = null;
				foreach (IField field in fields)
				{
					AddField(field.Header ?? field.Name, field);
				}
			}
			else if (fields.Count != 0)
			{
				((TextBlock)fieldsPanel.Children[0]).Text = fields[0].Header ?? fields[0].Name;
				current.Tag = fields[0];
			}
		}

		/// <summary>
		/// Номер; для страницы со всеми полями провайдера — key=value;key2=value2;
		/// </summary>
		public string Number
		{
			get
			{
				if (input != NumberInput.Fields)
				{
					return current.Text;
				}

				var number = new StringBuilder();
				foreach (Control editor in fieldsPanel.Children.OfType<Control>())
				{
					string value = editor is ComboBox ? (string)((ComboBox)editor).SelectedValue : ((TextBox)editor).Text;
					if (!string.IsNullOrEmpty(value))
					{
						number.AppendFormat("{0}={1};", ((IField)editor.Tag).Key, value);
					}
				}
				return number.ToString();
			}
			set
			{
				if (input != NumberInput.Fields)
				{
					current.Text = value ?? string.Empty;
					return;
				}

				var parser = new global::Helpers.Parsers.StringParser(value ?? string.Empty);
				foreach (Control editor in fieldsPanel.Children.OfType<Control>())
				{
					string fieldValue = parser.GetParamValue(((IField)editor.Tag).Key);
					if (editor is ComboBox)
					{
						((ComboBox)editor).SelectedValue = fieldValue;
					}
					else
					{
						((TextBox)editor).Text = fieldValue ?? string.Empty;
					}
				}
			}
		}

		public string Mail
		{
			get { return Number; }
			set { Number = value; }
		}

		/// <summary>
		/// Вопрос покупателю; true — первый вариант
		/// </summary>
		public virtual bool ConfirmAction(string message, string button1Text, string button2Text)
		{
			string text = string.Format("{0}{1}{1}Да — {2}, Нет — {3}", message, Environment.NewLine, button1Text, button2Text);
			return MessageBox.Show(text, string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
		}

		public void Warning(string message)
		{
			warningText.Text = message;
		}

		public void SetIncreasedButtons()
		{
			keyboard.LayoutTransform = new ScaleTransform(1.25, 1.25);
		}

		/// <summary>
		/// «Далее» — только когда обязательные поля заполнены и каждое заполненное поле отвечает правилам каталога
		/// </summary>
		protected override void Raise(object tag)
		{
			if (tag is NavigationBarButton && (NavigationBarButton)tag == NavigationBarButton.Next)
			{
				foreach (Control editor in fieldsPanel.Children.OfType<Control>())
				{
					string error = FieldError(editor);
					if (error != null)
					{
						Warning(error);
						return;
					}
				}
				Warning(string.Empty);
			}

			base.Raise(tag);
		}

		private string FieldError(Control editor)
		{
			IField field = editor.Tag as IField;
			TextField textField = field as TextField;
			string value = editor is ComboBox ? (string)((ComboBox)editor).SelectedValue : ((TextBox)editor).Text;
			if (string.IsNullOrEmpty(value))
			{
				return field == null || field.IsRequare ? "Заполните все обязательные поля" : null;
			}
			if ((editor is TextBox && IsPhone((TextBox)editor) && value.Length != PhoneLength)
				|| (textField != null && !string.IsNullOrEmpty(textField.RegularExpression) && !Regex.IsMatch(value, textField.RegularExpression)))
			{
				return string.Format("Неверно заполнено поле «{0}»", field == null ? "Номер" : field.Header ?? field.Name);
			}
			return field != null && field.Validator != null && !field.Validator.Validate(value) ? field.Validator.ErrorText : null;
		}

		private void AddField(string caption, IField field)
		{
			fieldsPanel.Children.Add(new TextBlock { Text = caption, FontSize = 20, Margin = new Thickness(0, 10, 0, 0) });

			EnumField enumField = field as EnumField;
			if (enumField != null)
			{
				fieldsPanel.Children.Add(new ComboBox { Tag = field, FontSize = 24, ItemsSource = enumField.Values, SelectedValuePath = "Key", DisplayMemberPath = "Value" });
				return;
			}

			var editor = new TextBox { Tag = field, FontSize = 28, IsReadOnly = true };
			editor.GotFocus += (sender, e) => current = (TextBox)sender;
			fieldsPanel.Children.Add(editor);
			if (current == null)
			{
				current = editor;
			}
		}

		/// <summary>
		/// В поле вводятся только цифры: телефон, номер счета, поле телефона или поле с цифровым шаблоном
		/// </summary>
		private bool OnlyDigits(TextBox editor)
		{
			IField field = editor.Tag as IField;
			TextField textField = field as TextField;
			return input == NumberInput.Phone || input == NumberInput.Digits
				|| (field != null && (field.FieldType == FieldTypeEnum.MobilePhone || field.FieldType == FieldTypeEnum.Sum))
				|| (textField != null && global::Helpers.Text.RegexHelper.IsOnlyDigits(textField.RegularExpression));
		}

		private bool IsPhone(TextBox editor)
		{
			IField field = editor.Tag as IField;
			return input == NumberInput.Phone || (field != null && field.FieldType == FieldTypeEnum.MobilePhone);
		}

		private void Keyboard_KeyboardClick(string key)
		{
			if (current == null || key == "enter" || (OnlyDigits(current) && !char.IsDigit(key[0])))
			{
				return;
			}
			if (IsPhone(current) && current.Text.Length >= PhoneLength)
			{
				return;
			}

			current.Text += key;

			if (IsPhone(current) && current.Text.Length == PhoneLength && OnPhoneIsFilled != null)
			{
				OnPhoneIsFilled(current.Text);
			}
		}

		private void Erase_Click(object sender, RoutedEventArgs e)
		{
			if (current != null && current.Text.Length > 0)
			{
				current.Text = current.Text.Substring(0, current.Text.Length - 1);
			}
		}
	}
}
