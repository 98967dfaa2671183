/*
 * Translates device states reported by the printer, bill acceptor and cash register drivers into
 * the terminal-wide StatusEnum, with one Convert overload per device type. Each overload is a
 * plain switch, so any device state not named in it, including states that report normal work,
 * comes out as StatusEnum.Regular.
 */
using hardware.Common.BillAcceptors;
using hardware.Common.Cashregisters;
using hardware.Common.Printers;

namespace Core.Control.Statuses
{
	/// <summary>
	/// Класс для конвертации статусов устройств в статусы терминала
	/// </summary>
	public static class StatusConverter
	{
		public static StatusEnum Convert(PrinterStateEnum status)
		{
			switch (status)
			{
				case PrinterStateEnum.UnitDisabled:
					return StatusEnum.PrinterDisabled;
				case PrinterStateEnum.NoPaper:
					return StatusEnum.NoPaper;
				case PrinterStateEnum.PaperNearEnd:
					return StatusEnum.PaperNearEnd;
				case PrinterStateEnum.PaperJammed:
					return StatusEnum.PaperJammed;
				case PrinterStateEnum.PrintError:
					return StatusEnum.PrintError;
				case PrinterStateEnum.InitError:
					return StatusEnum.PrinterInitError;
				case PrinterStateEnum.UnknownError:
					return StatusEnum.PrinterUnknownError;
				case PrinterStateEnum.CowerOpened:
					return StatusEnum.PrinterCowerOpened;
				case PrinterStateEnum.CutterError:
					return StatusEnum.CutterError;
				// Any printer state not listed above falls through to Regular, so StatusHelper
				// treats a new driver state as normal until a case is added here.
				default:
					return StatusEnum.Regular;
			}
		}

		public static StatusEnum Convert(BillAcceptorStateEnum status)
		{
			switch (status)
			{
				case BillAcceptorStateEnum.UnitDisabled:
					return StatusEnum.BillAcceptorDisabled;
				case BillAcceptorStateEnum.CasseteOut:
					return StatusEnum.CasseteOut;
				case BillAcceptorStateEnum.CasseteFull:
					return StatusEnum.CasseteFull;
				// Both jam locations collapse into one terminal status, so later code sees
				// BillAcceptorJammed, which StatusHelper counts as fatal, without knowing where
				// the jam is.
				case BillAcceptorStateEnum.BillValidatorJammed:
				case BillAcceptorStateEnum.CassetteJammed:
					return StatusEnum.BillAcceptorJammed;
				case BillAcceptorStateEnum.UnknownError:
					return StatusEnum.BillAcceptorUnknownError;
				default:
					return StatusEnum.Regular;
			}
		}

		public static StatusEnum Convert(CashregisterStateEnum status)
		{
			switch (status)
			{
				case CashregisterStateEnum.FiscalStorageNoConnection:
					return StatusEnum.CashregisterFiscalStorageNoConnection;
				case CashregisterStateEnum.NotFiscally:
					return StatusEnum.CashregisterNotFiscally;
				case CashregisterStateEnum.OFDWaitingTimeExceeded:
					return StatusEnum.CashregisterOFDWaitingTimeExceeded;
				case CashregisterStateEnum.PrinterError:
					return StatusEnum.CashregisterPrinterError;
				case CashregisterStateEnum.InitError:
					return StatusEnum.CashregisterInitError;
				case CashregisterStateEnum.UnknownError:
					return StatusEnum.CashregisterUnknownError;
				// A register that does not answer is reported as CashregisterNoConnection, which
				// StatusHelper lists as fatal, and not as the general NoConnection network status.
				case CashregisterStateEnum.NoAnswer:
					return StatusEnum.CashregisterNoConnection;
				default:
					return StatusEnum.Regular;
			}
		}
	}
}
