namespace ZenneTro.UI.Advert.NormeVo.Helpers
{
	using global::Helpers;
	using ui.advert.NormeVo.Helpers;

	/// <summary>
	/// Плеер звуков
	/// </summary>
	public class LotteryMusicPlayer
	{
		/// <summary>
		/// Воспроизводить звуки?
		/// </summary>
		private bool SoundIsOn { get; set; }

		public LotteryMusicPlayer(bool soundIsOn)
		{
			this.SoundIsOn = soundIsOn;
		}
		
		/// <summary>
		/// Воспроизвести звук
		/// </summary>
		/// <param name="sound">звук</param>
		public void PlaySound(LotterySound sound)
		{
			if (this.SoundIsOn)
			{
				if (sound == LotterySound.Selection ||
					sound == LotterySound.PressButton ||
					sound == LotterySound.PauseWelcomeSound ||
					sound == LotterySound.BeginGame ||
					sound == LotterySound.GoodLuck ||
					sound == LotterySound.Skip ||
					sound == LotterySound.ErrorFormingTicket)
				{
					return;
				}

				Player.PlaySound(string.Format("normevo//{0}.wav", sound.ToString()));
			}
		}
	}
}
