using System;
using System.IO;
using System.Windows.Media;
using Helpers.Tracing;

namespace Helpers
{
	/// <summary>
	/// Фоновая музыка из папки Content/Sounds, по кругу. Создается в потоке интерфейса.
	/// </summary>
	public class BackgroundPlayer
	{
		private readonly MediaPlayer player = new MediaPlayer();

		private readonly string fileName;

		public BackgroundPlayer(string fileName)
		{
			this.fileName = fileName;
			player.MediaEnded += (sender, e) =>
			{
				player.Position = TimeSpan.Zero;
				player.Play();
			};
		}

		/// <summary>
		/// Играет ли музыка
		/// </summary>
		public bool MusicPlays { get; private set; }

		public void Play()
		{
			try
			{
				player.Open(new Uri(Path.Combine(Environment.CurrentDirectory, "Content", "Sounds", fileName)));
				player.Play();
				MusicPlays = true;
			}
			catch (Exception ex)
			{
				Logs.Trace("BackgroundPlayer.Play(" + fileName + ")", ex, TraceCategoryEnum.Error);
			}
		}

		public void Stop()
		{
			player.Stop();
			MusicPlays = false;
		}
	}
}
