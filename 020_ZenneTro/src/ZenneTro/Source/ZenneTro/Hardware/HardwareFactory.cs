using hardware.Common;
using hardware.Common.BillAcceptors;
using hardware.Common.CashlessDevice;
using hardware.Common.CoinAcceptors;
using hardware.Common.CoinHoppers;
using hardware.Common.Dispensers;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using hardware.Common.WatchDogs;
namespace ZenneTro.Hardware {
    public static class HardwareFactory {
        public static IBillAcceptor GetBillAcceptorInstance(BillAcceptorModel model, string port, PortSettings settings) {
            if (model == BillAcceptorModel.CcnetIt) {
                return new CCNet.CCNetDevice(port, settings);
            }
            return null;
        }

        public static ICoinAcceptor GetCoinAcceptorInstance(CoinAcceptorModel model, string port, PortSettings settings) {
            switch (model) {
                case CoinAcceptorModel.Nri13:
                    return new CCTalk.NRI13(port, settings);
                case CoinAcceptorModel.MicrocoinSP:
                    return new CCTalk.MicrocoinSP(port, settings);
                case CoinAcceptorModel.Ict:
                    return new CCTalk.ICT(port, settings);
                default:
                    return null;
            }
        }

        public static IWatchDog GetWatchDogInstance(WatchDogModel model, string port, PortSettings settings) {
            if (model == WatchDogModel.WatchDogOSMP) {
                return new hardware.Common.WatchDogs.OSMP.WatchDogOSMP(port, settings);
            }
            return null;
        }

        public static IPrinter GetPrinterInstance(PrinterModel model, string port, PortSettings settings) {
            switch (model) {
                case PrinterModel.StarTsp700:
                    return new Star.StarTSP700(port, settings);
                case PrinterModel.StarEscPos:
                    return new Star.StarEscPos(port, settings);
                case PrinterModel.VKP80:
                    return new CustomVkp80.VKP80(port, settings);
                case PrinterModel.TG2480:
                    return new CustomVkp80.TG2480(port, settings);
                case PrinterModel.PPU700:
                    return new Citizen.PPU700(port, settings);
                case PrinterModel.CTS2000:
                    return new Citizen.CTS2000(port, settings);
                case PrinterModel.EpsonEU:
                    return new Epson.EpsonEU(port, settings);
                case PrinterModel.Av268:
                    return new AV268.Av268(port, settings);
                case PrinterModel.Win32Printer:
                    return new WinPrinter.WindowsPrinter();
                case PrinterModel.FA:
                    return new Cashregisters.TerminalFA.TerminalFADevice(port, settings, false);
                default:
                    return null;
            }
        }

        public static ICoinHopper GetCoinHopperInstance(CoinHopperModel model, int coinNominal, string port, PortSettings settings) {
            switch (model) {
                case CoinHopperModel.CubeMkIIPulse:
                    return new CubeMkIIPulse.CubeMkIIPulse(port, coinNominal, settings);
                case CoinHopperModel.CubeMkII:
                    return new CCTalk.CubeMkII(port, coinNominal, settings);
                case CoinHopperModel.SA595LC:
                    return new CCTalk.SA595LC(port, coinNominal, settings);
                default:
                    return null;
            }
        }

        public static IBillDispenser GetDispenserInstance(BillDispenserModel model, int[] cassetesNominals, string port, PortSettings settings) {
            if (model == BillDispenserModel.GalratixLCDM1000) {
                return new Galratix.GalratixLCDM1000(port, cassetesNominals, settings);
            }
            return null;
        }

        public static ICashlessDevice GetCashlessInstance(CashlessDeviceModel model, string login, string password, string port, PortSettings settings) {
            if (model == CashlessDeviceModel.KitPos) {
                return new KitPos.KitPos(port, login, password, settings);
            }
            return null;
        }
    }
}
