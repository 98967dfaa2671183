/*
 * Plays lottery sound effects from the normevo folder, but only when sound was enabled at
 * construction.
 */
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
				// Even with sound on, these four sounds stay silent; any other value plays a .wav
				// file named after the enum member.
				if (sound == LotterySound.Select ||
					sound == LotterySound.Click ||
					sound == LotterySound.GoodLuck ||
					sound == LotterySound.Unactive)
				{
					return;
				}

				Player.PlaySound(string.Format("normevo//{0}.wav", sound.ToString()));
			}
		}
	}
}
