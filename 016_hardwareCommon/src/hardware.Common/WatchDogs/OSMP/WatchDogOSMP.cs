using System;
using System.IO.Ports;
using System.Threading;
using System.Timers;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using Helpers;
using Helpers.Tracing;
using Timer = System.Timers.Timer;

namespace hardware.Common.WatchDogs.OSMP
{
	/// <summary>
	/// Talks to the watchdog over a serial port. The port is opened in the constructor and stays
	/// open until Dispose.
	/// </summary>
	public class WatchDogOSMP : IWatchDog, IDisposable
	{
		#region Свойства

		/// <summary>
		/// Тип сторожевого таймера
		/// </summary>
		public WatchDogModel WatchDogType { get { return WatchDogModel.OSMP; } }

		/// <summary>
		/// Название сторожевого таймера
		/// </summary>
		public string WatchDog { get { return WatchDogType.GetTypeDescription(); } }

		/// <summary>
		/// Последовательный порт
		/// </summary>
		private SerialPort Port { get; set; }

		/// <summary>
		/// Таймер оповещения сторожевого таймера
		/// </summary>
		private Timer LifeTimer;

		#endregion

		#region Обработчики событий

		/// <summary>
		/// Событие по таймеру
		/// </summary>
		/// <param name="sender">Объект, вызвавший событие</param>
		/// <param name="e">Структура событий</param>
		private void OnTimer(object sender, ElapsedEventArgs e)
		{
			// With AutoReset false this fires once per Start; WorkCycle is what sends LIFE
			// repeatedly.
			Port.Write(WatchDogOSMPCommands.LIFE, 0, WatchDogOSMPCommands.LIFE.Length);
		}

		#endregion

		#region Конструкторы

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="portName">Имя порта</param>
		/// <param name="settings">Настройки порта</param>
		public WatchDogOSMP(string portName, PortSettings.PortSettings settings)
		{
			// Открываем порт
			Port = new SerialPort(portName);

			// Applied before Open so the port opens with these parameters.
			PortSettingsSetter.SetPortSettings(Port, settings);

			// Открываем порт
			Port.Open();
		    // AutoReset is false, so Elapsed fires only once, 15 s after each Start.
		    LifeTimer = new Timer {AutoReset = false, Interval = TimeSpan.FromSeconds(15).TotalMilliseconds};
		    LifeTimer.Elapsed += OnTimer;
		}

		#endregion

		#region Методы

		/// <summary>
		/// Команда старта сторожевого таймера
		/// </summary>
		public void Start()
		{
			// START is sent before the timer is armed, so the timer's LIFE follows it 15 s later.
			Port.Write(WatchDogOSMPCommands.START, 0, WatchDogOSMPCommands.START.Length);
			LifeTimer.Start();
		}

		/// <summary>
		/// Команда остановки сторожевого таймера
		/// </summary>
		public void Stop()
		{
			// STOP is written even if Start was never called.
			Port.Write(WatchDogOSMPCommands.STOP, 0, WatchDogOSMPCommands.STOP.Length);
			LifeTimer.Stop();
		}

		/// <summary>
		/// Команда отправки информациии жизни сторожевого таймера
		/// </summary>
		public void WorkCycle()
		{
			try
			{
				// Blocks the calling thread. Any exception, such as a write after the port is
				// closed, ends the loop silently.
				while (true)
				{
					Port.Write(WatchDogOSMPCommands.LIFE, 0, WatchDogOSMPCommands.LIFE.Length);
					// Same 15 s interval as LifeTimer.
					Thread.Sleep(TimeSpan.FromSeconds(15));
				}
			}
			catch(Exception)
			{	}
		}

		/// <summary>
		/// Команда перезагрузки модема
		/// </summary>
		public bool ResetModem()
		{
			var result = false;
			Port.Write(WatchDogOSMPCommands.RESET_MODEM, 0, WatchDogOSMPCommands.RESET_MODEM.Length);
			// Gives the device 100 ms to answer; a reply that arrives later is not seen, and the
			// method returns false.
			Thread.Sleep(100);
			if (Port.BytesToRead != 0)
			{
				// Only the first pending byte is read, and only 0x05 counts as success. Any
				// further bytes stay in the input buffer.
				var response = (byte)Port.BaseStream.ReadByte();
				if (response == 0x05)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Команда перезагрузки пк
		/// </summary>
		public bool ResetPC()
		{
			var result = false;
			Port.Write(WatchDogOSMPCommands.RESET_PC, 0, WatchDogOSMPCommands.RESET_PC.Length);
			Thread.Sleep(100);
			// Same 100 ms wait and single-byte 0x05 check as ResetModem.
			if (Port.BytesToRead != 0)
			{
				var response = (byte)Port.BaseStream.ReadByte();
				if (response == 0x05)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Метод для безопасного освобождения ресурсов
		/// </summary>
		public void Dispose()
		{
			try
			{
				// Stop writes to the port, so it must run before Close. If anything here throws,
				// the rest is skipped and the exception is only logged.
				Stop();
				if (Port != null)
				{
					if (Port.IsOpen)
						Port.Close();
					Port.Dispose();
				}
			}
			catch (Exception e)
			{
				Logs.Trace(e, TraceCategoryEnum.EXCEPTION);
			}
		}
        /// <summary>
        /// Осуществляет считывание ответа на команду
        /// </summary>
		private void ReadResponse()
		{
			Thread.Sleep(50);

			// Проверяем наличие ответа на команду
			if (Port.BytesToRead != 0)
			{
				Port.ReadExisting();
			}
		}

		#endregion
	}
}
