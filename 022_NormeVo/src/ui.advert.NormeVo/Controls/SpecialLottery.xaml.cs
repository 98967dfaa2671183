/*
 * Builds a banner for one special draw: the constructor fills in the draw number, a countdown
 * text, the ticket picture and the minimum ticket price from the given draw. A mouse press on the
 * banner raises OnLotteryClick, if anything subscribes, so the host decides what to open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BellaTro.Draws;
using BellaTro.Helpers;
using ui.advert.NormeVo.Helpers;

namespace ui.advert.NormeVo.Controls
{
	/// <summary>
	/// Interaction logic for SpecialLottery.xaml
	/// </summary>
	public partial class SpecialLottery
	{
		public event Action OnLotteryClick;

		public SpecialLottery(NormeVoBaseDraw draw)
		{
			InitializeComponent();

			  // название тиража
			DrawTxt.Text = "Новогодний тираж № " + draw.DrawNumber;
			// расчет интервала времени
			var time = draw.DrawTime - TimeHelper.MoscowTime(DateTime.UtcNow);
			// выясняем, какой текст выводить на баннере
			TimeTxt.Text = "Розыгрыш состоится cовсем скоро";
			// Countdown text is chosen from the Moscow-time gap. Just over 3 and under 60 minutes
			// gives minutes, for example 45.5 gives "45мин.". At 3 minutes or less, including a
			// draw already past, the "совсем скоро" default stays.
			if (time.TotalMinutes < 60 && time.TotalMinutes > 3)
				TimeTxt.Text = String.Format("Розыгрыш состоится через {0}мин.", time.Minutes);
			if (time.TotalMinutes >= 60 && time.TotalHours < 24)
				if (time.Minutes == 0)
					TimeTxt.Text = String.Format("Розыгрыш состоится через {0}ч.", time.Hours);
				else
					TimeTxt.Text = String.Format("Розыгрыш состоится через {0}ч. {1}мин.", time.Hours, time.Minutes);
			// From a day onward, the date is shown with the day's leading zero trimmed, so "05 …"
			// becomes "5 …".
			if (time.TotalHours >= 24)
				TimeTxt.Text = "Розыгрыш состоится " + String.Format("{0:dd MMMM}", draw.DrawTime).TrimStart('0');

            LoteryImageLoader.SetImage(LotteryImg, "ticket//special.png", Visibility.Visible, false);
			PriceTxt.Text = String.Format("Билет от {0:N0} P", draw.MinPrice);
		}

		private void Lottery_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (OnLotteryClick != null)
				OnLotteryClick();
		}
	}
}
