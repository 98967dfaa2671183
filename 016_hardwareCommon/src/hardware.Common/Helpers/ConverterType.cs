/*
 * Maps a model name string to an enum value, with one method per device kind. Each method walks
 * the names that EnumHelper.GetValues yields for its enum, in order, and returns the value of the
 * first name that matches. When nothing matches it returns the enum's None value. Printers need an
 * exact, case-sensitive match; every other kind matches when the name occurs anywhere inside
 * modelName.
 */
using hardware.Common.Enums;
using Helpers;

namespace hardware.Common.Helpers
{
    public static class ConverterType
    {
        public static BillAcceptorModel GetValidatorModel(string modelName) 
        {
            foreach (var str in EnumHelper.GetValues(typeof(BillAcceptorModel)))
            {
                // This is a substring test, so a modelName containing several enum names resolves
                // to whichever comes first in enumeration order, and a short name that is part of
                // a longer one can win. A null modelName throws here.
                if (modelName.Contains(str))
                {
                    // The matched name is turned back into the enum value through EnumHelper and
                    // cast to the method's enum type.
                    return (BillAcceptorModel)EnumHelper.GetValueByName(typeof(BillAcceptorModel), str);
                }
            }

            return BillAcceptorModel.None;
        }

        public static PrinterModel GetPrinterModel(string modelName)
        {
            foreach (var str in EnumHelper.GetValues(typeof(PrinterModel)))
            {
                // Equality is used instead of Contains; with a null modelName nothing matches and
                // None is returned rather than an exception.
                if (modelName == str)
                {
                    return (PrinterModel)EnumHelper.GetValueByName(typeof(PrinterModel), str);
                }
            }

            return PrinterModel.None;
        }
        public static WatchDogModel GetWatchDogModel(string modelName)
        {
            foreach (var str in EnumHelper.GetValues(typeof(WatchDogModel)))
            {
                if (modelName.Contains(str))
                {
                    return (WatchDogModel)EnumHelper.GetValueByName(typeof(WatchDogModel), str);
                }
            }

            return WatchDogModel.None;
        }
        public static CoinAcceptorModel GetCoinSolveModel(string modelName)
        {
            foreach (var str in EnumHelper.GetValues(typeof(CoinAcceptorModel)))
            {
                if (modelName.Contains(str))
                {
                    return (CoinAcceptorModel)EnumHelper.GetValueByName(typeof(CoinAcceptorModel), str);
                }
            }

            return CoinAcceptorModel.None;
        }
        public static CoinHopperModel GetCoinHopperModel(string modelName)
        {
            foreach (var str in EnumHelper.GetValues(typeof(CoinHopperModel)))
            {
                if (modelName.Contains(str))
                {
                    return (CoinHopperModel)EnumHelper.GetValueByName(typeof(CoinHopperModel), str);
                }
            }

            return CoinHopperModel.None;
        }
        public static BillDispenserModel GetDispenserModel(string modelName)
        {
            foreach (var str in EnumHelper.GetValues(typeof(BillDispenserModel)))
            {
                if (modelName.Contains(str))
                {
                    return (BillDispenserModel)EnumHelper.GetValueByName(typeof(BillDispenserModel), str);
                }
            }

            return BillDispenserModel.None;
        }
        public static CashlessDeviceModel GetCashlessModel(string modelName)
        {
            foreach (var str in EnumHelper.GetValues(typeof(CashlessDeviceModel)))
            {
                if (modelName.Contains(str))
                {
                    return (CashlessDeviceModel)EnumHelper.GetValueByName(typeof(CashlessDeviceModel), str);
                }
            }

            return CashlessDeviceModel.None;
        }
    }
}
