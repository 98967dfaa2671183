using System;
using System.IO;
using System.Media;
using Helpers.Tracing;

namespace Helpers
{
	/// <summary>
	/// Проигрывание звуков из папки Content/Sounds
	/// </summary>
	public static class Player
	{
		public static void PlaySound(string fileName)
		{
			try
			{
				new SoundPlayer(Path.Combine(Environment.CurrentDirectory, "Content", "Sounds", fileName)).Play();
			}
			catch (Exception ex)
			{
				Logs.Trace("Player.PlaySound(" + fileName + ")", ex, TraceCategoryEnum.Error);
			}
		}
	}
}
