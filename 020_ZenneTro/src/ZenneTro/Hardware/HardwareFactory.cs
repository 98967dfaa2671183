/*
 * Turns a configured hardware model enum into a concrete device driver object for each device
 * kind: bill and coin acceptors, watchdog, printer, coin hopper, bill dispenser and cashless
 * terminal. Every method is a stateless lookup that passes the port name and port settings
 * straight to the driver constructor. Each returns null for any model it does not handle, so
 * callers must check for null before use. Nothing is opened or tested here; a driver is only
 * constructed.
 */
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
        /// <summary>
        /// Only the CCNet model yields a driver; any other bill acceptor model gives null.
        /// </summary>
        public static IBillAcceptor GetBillAcceptorInstance(BillAcceptorModel model, string port, PortSettings settings) {
            if (model == BillAcceptorModel.CCNet) {
                return new CCNet.CCNetDevice(port, settings);
            }
            return null;
        }

        /// <summary>
        /// Three ccTalk-family coin acceptor models are recognised; the default branch returns null
        /// for the rest.
        /// </summary>
        public static ICoinAcceptor GetCoinAcceptorInstance(CoinAcceptorModel model, string port, PortSettings settings) {
            switch (model) {
                case CoinAcceptorModel.NRI13:
                    return new CCTalk.NRI13(port, settings);
                case CoinAcceptorModel.Microcoin:
                    return new CCTalk.MicrocoinSP(port, settings);
                case CoinAcceptorModel.ICT:
                    return new CCTalk.ICT(port, settings);
                default:
                    return null;
            }
        }

        public static IWatchDog GetWatchDogInstance(WatchDogModel model, string port, PortSettings settings) {
            if (model == WatchDogModel.OSMP) {
                return new hardware.Common.WatchDogs.OSMP.WatchDogOSMP(port, settings);
            }
            return null;
        }

        /// <summary>
        /// WindowsPrinter is the one case that ignores port and settings, and TerminalFA gets an
        /// extra false argument on top of them.
        /// </summary>
        public static IPrinter GetPrinterInstance(PrinterModel model, string port, PortSettings settings) {
            switch (model) {
                case PrinterModel.Star:
                    return new Star.StarTSP700(port, settings);
                case PrinterModel.StarEscPos:
                    return new Star.StarEscPos(port, settings);
                case PrinterModel.CustomVKP80:
                    return new CustomVkp80.VKP80(port, settings);
                case PrinterModel.CustomTG2480:
                    return new CustomVkp80.TG2480(port, settings);
                case PrinterModel.CitizenPPU700:
                    return new Citizen.PPU700(port, settings);
                case PrinterModel.CitizenCST2000:
                    return new Citizen.CTS2000(port, settings);
                case PrinterModel.EpsonEUT422:
                    return new Epson.EpsonEU(port, settings);
                case PrinterModel.AV268:
                    return new AV268.Av268(port, settings);
                case PrinterModel.WindowsPrinter:
                    return new WinPrinter.WindowsPrinter();
                case PrinterModel.TerminalFA:
                    return new Cashregisters.TerminalFA.TerminalFADevice(port, settings, false);
                default:
                    return null;
            }
        }

        /// <summary>
        /// coinNominal is handed to the driver as its second constructor argument, between port and
        /// settings, so each hopper instance is bound to one coin value.
        /// </summary>
        public static ICoinHopper GetCoinHopperInstance(CoinHopperModel model, int coinNominal, string port, PortSettings settings) {
            switch (model) {
                case CoinHopperModel.CubeMkIIPulse:
                    return new CubeMkIIPulse.CubeMkIIPulse(port, coinNominal, settings);
                case CoinHopperModel.CubeMkIICCTalk:
                    return new CCTalk.CubeMkII(port, coinNominal, settings);
                case CoinHopperModel.SA595LC:
                    return new CCTalk.SA595LC(port, coinNominal, settings);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The cassette nominal array is passed through unchanged; only the GalratixLDCM1000 model
        /// is supported.
        /// </summary>
        public static IBillDispenser GetDispenserInstance(BillDispenserModel model, int[] cassetesNominals, string port, PortSettings settings) {
            if (model == BillDispenserModel.GalratixLDCM1000) {
                return new Galratix.GalratixLCDM1000(port, cassetesNominals, settings);
            }
            return null;
        }

        /// <summary>
        /// The driver constructor takes port first, then login and password, which differs from
        /// this method's own parameter order.
        /// </summary>
        public static ICashlessDevice GetCashlessInstance(CashlessDeviceModel model, string login, string password, string port, PortSettings settings) {
            if (model == CashlessDeviceModel.KitPos) {
                return new KitPos.KitPos(port, login, password, settings);
            }
            return null;
        }
    }
}
