/*
 * Classifies terminal statuses by membership in fixed lists that the static constructor fills
 * once, before any member is used. IsFatal and IsSaved each test a single list, GetCategory tries
 * the device lists in a fixed order, and GetAdminMenuStatusType layers the fatal list over two
 * local arrays to decide how the admin menu shows a status. GetSavedStatues filters a status set
 * down to the saved ones, and Convert turns a status set into the numeric array sent to the
 * server.
 */
using System.Collections.Generic;
using System.Linq;

namespace Core.Control.Statuses
{
	/// <summary>
	/// Класс для помощи в работе со статусами устройств
	/// </summary>
	public static class StatusHelper
	{
		/// <summary>
		/// Фатальные статусы
		/// </summary>
		private static List<StatusEnum> FatalStatuses { get; set; }

		/// <summary>
		/// Статусы принтера
		/// </summary>
		private static List<StatusEnum> PrinterStatuses { get; set; }

		/// <summary>
		/// Статусы купюроприемника
		/// </summary>
		private static List<StatusEnum> BillAcceptorStatuses { get; set; }

		/// <summary>
		/// Статусы кассового аппарата
		/// </summary>
		private static List<StatusEnum> CashregisterStatuses { get; set; }

		/// <summary>
		/// Статусы интернет соединения
		/// </summary>
		private static List<StatusEnum> NetowrkStatuses { get; set; }

		/// <summary>
		/// Сохраняемые статусы
		/// </summary>
		private static List<StatusEnum> SavedStatues { get; set; }

		/// <summary>
		/// Статический конструктор
		/// </summary>
		static StatusHelper()
		{
			// Statuses in this list make IsFatal true and so win over every other rule in
			// GetAdminMenuStatusType; every cash register status and NoConnection are here, while
			// CasseteOut and BillAcceptorBillStacked are not.
			FatalStatuses = new List<StatusEnum>();
			FatalStatuses.Add(StatusEnum.NotEnoughMoney);
			FatalStatuses.Add(StatusEnum.NoBillAcceptor);
			FatalStatuses.Add(StatusEnum.BillAcceptorJammed);
			FatalStatuses.Add(StatusEnum.BillAcceptorFirmwareUpdate);
			FatalStatuses.Add(StatusEnum.BillAcceptorDisabled);
			FatalStatuses.Add(StatusEnum.CasseteFull);
			FatalStatuses.Add(StatusEnum.BillAcceptorUnknownError);
			FatalStatuses.Add(StatusEnum.NotAuthorize);
			FatalStatuses.Add(StatusEnum.Stopped);
			FatalStatuses.Add(StatusEnum.CashregisterPrinterError);
			FatalStatuses.Add(StatusEnum.CashregisterNotFiscally);
			FatalStatuses.Add(StatusEnum.CashregisterFiscalStorageNoConnection);
			FatalStatuses.Add(StatusEnum.CashregisterOFDWaitingTimeExceeded);
			FatalStatuses.Add(StatusEnum.CashregisterUnknownError);
			FatalStatuses.Add(StatusEnum.CashregisterInitError);
			FatalStatuses.Add(StatusEnum.CashregisterNoConnection);
			FatalStatuses.Add(StatusEnum.NoConnection);

			// Only these five statuses pass IsSaved and survive GetSavedStatues; Stopped is the
			// one that is also fatal.
			SavedStatues = new List<StatusEnum>();
			SavedStatues.Add(StatusEnum.Stopped);
			SavedStatues.Add(StatusEnum.FiveUnsuccessAttempts);
			SavedStatues.Add(StatusEnum.ThreeNotSendedPayments);
			SavedStatues.Add(StatusEnum.ThreeNoCommissionPayments);
			SavedStatues.Add(StatusEnum.DisplayOff);

			// PrinterTestComplete sits here, so GetCategory files it under Printer alongside the
			// failure statuses.
			PrinterStatuses = new List<StatusEnum>();
			PrinterStatuses.Add(StatusEnum.NoPaper);
			PrinterStatuses.Add(StatusEnum.PaperJammed);
			PrinterStatuses.Add(StatusEnum.NoPrinter);
			PrinterStatuses.Add(StatusEnum.PrinterDisabled);
			PrinterStatuses.Add(StatusEnum.PaperNearEnd);
			PrinterStatuses.Add(StatusEnum.PrintError);
			PrinterStatuses.Add(StatusEnum.PrinterInitError);
			PrinterStatuses.Add(StatusEnum.PrinterUnknownError);
			PrinterStatuses.Add(StatusEnum.CutterError);
			PrinterStatuses.Add(StatusEnum.PrinterCowerOpened);
			PrinterStatuses.Add(StatusEnum.PrinterTestComplete);

			BillAcceptorStatuses = new List<StatusEnum>();
			BillAcceptorStatuses.Add(StatusEnum.NoBillAcceptor);
			BillAcceptorStatuses.Add(StatusEnum.BillAcceptorJammed);
			BillAcceptorStatuses.Add(StatusEnum.CasseteOut);
			BillAcceptorStatuses.Add(StatusEnum.BillAcceptorDisabled);
			BillAcceptorStatuses.Add(StatusEnum.CasseteFull);
			BillAcceptorStatuses.Add(StatusEnum.BillAcceptorUnknownError);
			BillAcceptorStatuses.Add(StatusEnum.BillAcceptorBillStacked);

			// NoConnection is the only Network status, and it is also fatal.
			NetowrkStatuses = new List<StatusEnum>();
			NetowrkStatuses.Add(StatusEnum.NoConnection);

			CashregisterStatuses = new List<StatusEnum>();
			CashregisterStatuses.Add(StatusEnum.CashregisterPrinterError);
			CashregisterStatuses.Add(StatusEnum.CashregisterNotFiscally);
			CashregisterStatuses.Add(StatusEnum.CashregisterFiscalStorageNoConnection);
			CashregisterStatuses.Add(StatusEnum.CashregisterOFDWaitingTimeExceeded);
			CashregisterStatuses.Add(StatusEnum.CashregisterUnknownError);
			CashregisterStatuses.Add(StatusEnum.CashregisterInitError);
			CashregisterStatuses.Add(StatusEnum.CashregisterNoConnection);
		}

		/// <summary>
		/// Определение фатальных статусов
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		public static bool IsFatal(StatusEnum status)
		{
			return FatalStatuses.Contains(status);
		}

		/// <summary>
		/// Определение сохраняемых статусов
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		public static bool IsSaved(StatusEnum status)
		{
			return SavedStatues.Contains(status);
		}

		/// <summary>
		/// Определение категории статусов
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		public static StatusCategory GetCategory(StatusEnum status)
		{
			// The lists are tried in the order printer, bill acceptor, network, cash register, and
			// the first hit wins; they share no status today, so the order only matters if a
			// status is added to two lists. A status in none of them, such as Stopped, returns
			// Common.
			if (PrinterStatuses.Contains(status))
			{
				return StatusCategory.Printer;
			}

			if (BillAcceptorStatuses.Contains(status))
			{
				return StatusCategory.BillAcceptor;
			}

			if (NetowrkStatuses.Contains(status))
			{
				return StatusCategory.Network;
			}

			if (CashregisterStatuses.Contains(status))
			{
				return StatusCategory.Cashregister;
			}

			return StatusCategory.Common;
		}

		/// <summary>
		/// Определение статуса в зависимости от отображения в терминале
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		public static AdminMenuStatusType GetAdminMenuStatusType(StatusEnum status)
		{
			// Both arrays are built anew on each call; a status added to FatalStatuses overrides
			// its place in either array, because IsFatal is checked first.
			var infoStstuses = new[]{
				StatusEnum.Updating, StatusEnum.SecondaryScreen, StatusEnum.WatchDog,
				StatusEnum.FiscalMode, StatusEnum.FiscalServerMode, StatusEnum.FiscalSupportMode, StatusEnum.FiscalFarmMode};

			var invisibleStstuses = new[]{
				StatusEnum.HasCoinSolve, StatusEnum.CoinSolveInitError, StatusEnum.ThreeNotSendedPayments,
				StatusEnum.HasCoinHopper, StatusEnum.CoinHopperIsEmpty, StatusEnum.HasDispenser, StatusEnum.HasCashless};

			if (IsFatal(status))
			{
				return AdminMenuStatusType.FatalError;
			}

			if (infoStstuses.Contains(status))
			{
				return AdminMenuStatusType.Info;
			}

			// ThreeNotSendedPayments is saved yet returned as Invisible here. Anything unmatched
			// falls through to Error, e.g. CasseteOut, which is not fatal, not info and not
			// invisible.
			if (invisibleStstuses.Contains(status))
			{
				return AdminMenuStatusType.Invisible;
			}

			return AdminMenuStatusType.Error;
		}

		/// <summary>
		/// Получение статуса, которые должны быть сохранены.
		/// </summary>
		/// <param name="statuses"></param>
		/// <returns></returns>
		public static List<StatusEnum> GetSavedStatues(List<StatusEnum> statuses)
		{
			// The result is always a new list, empty for null or empty input. Input order is kept
			// and repeats are dropped, e.g. [DisplayOff, NoPaper, DisplayOff, Stopped] gives
			// [DisplayOff, Stopped].
			var result = new List<StatusEnum>();
			if (statuses != null && statuses.Count != 0)
			{
				foreach (var status in statuses)
				{
					if (IsSaved(status) && !result.Contains(status))
					{
						result.Add(status);
					}
				}	
			}

			return result;
		}

		/// <summary>
		/// Конвертация массива статусов в массив документов для сервера
		/// </summary>
		/// <param name="statuses"></param>
		/// <returns></returns>
		public static long[] Convert(List<StatusEnum> statuses)
		{
			// The list must not be null. Each status is cast to its underlying enum value, repeats
			// included, in input order.
			var result = new List<long>();
			foreach (var status in statuses)
			{
				result.Add((long)status);
			}

			// An empty set is sent as the single element 0, so the server always receives a
			// non-empty array: [] gives [0].
			if (result.Count == 0)
			{
				result.Add(0);
			}

			return result.ToArray();
		}
	}
}
