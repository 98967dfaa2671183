namespace Helpers.Tracing
{
	/// <summary>
	/// Категория сообщения лога. Варианты написания одной категории - синонимы.
	/// </summary>
	public enum TraceCategoryEnum
	{
		Error,
		ERROR = Error,
		ErrorLog,
		Critical,
		CRITICAL = Critical,
		CRASH,
		Exception,
		EXCEPTION = Exception,
		Info,
		INFO = Info,
		INFORMATION = Info,
		Warnings,
		Hardware,
		HARDWARE = Hardware,
		HardWare = Hardware,
		HardApp,
		SYSTEM,
		GENERAL,
		Core,
		Services,
		Financial,
		Settings,
		NetLog,
		Override,
		CCNet,
		App,
		SerialPortReadWrite
	}
}
