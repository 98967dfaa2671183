/*
 * Builds serial port settings per device kind and model. Every lookup starts from Default and
 * overrides only the fields a model needs. Default is 9600 baud, 8 data bits, no parity and one
 * stop bit, with ASCII encoding and both handshake lines off. Each read of Default or
 * SearchDefault creates a new PortSettings, so changing the returned object never affects later
 * calls. SearchDefault is a separate profile that none of the lookup methods here use.
 */
using System.IO.Ports;
using System.Text;
using hardware.Common.Enums;

namespace hardware.Common.PortSettings
{
    public static class DefaultSettings
    {
        public static PortSettings Default
        {
            get
            {
                // ParityReplace 63 carries over into every model below except AV268.
                return new PortSettings
                    {
                        BaudRate = 9600,
                        Parity = Parity.None,
                        StopBits = StopBits.One,
                        RtsEnable = false,
                        DtrEnable = false,
                        Encoding = Encoding.ASCII,
                        DataBits = 8,
                        ParityReplace = 63
                    };
            }
        }

        /// <summary>
        /// Same line format as Default, but at 19200 baud with DTR and RTS raised.
        /// </summary>
        public static PortSettings SearchDefault
        {
            get
            {
                return new PortSettings
                {
                    BaudRate = 19200,
                    Parity = Parity.None,
                    StopBits = StopBits.One,
                    RtsEnable = true,
                    DtrEnable = true,
                    Encoding = Encoding.ASCII,
                    DataBits = 8,
                    ParityReplace = 63
                };
            }
        }

        /// <summary>
        /// Порт для купюроприёмника.
        /// </summary>
        /// <param name="model">купюроприёмник, чьи параметры порта нужно узнать.</param>
        public static PortSettings GetBillAcceptorPortSettings(BillAcceptorModel model)
        {
            // На данный момент все купюроприёмники используют одни и те же настройки порта.
            return Default;
        }

        /// <summary>
        /// Порт для принтера.
        /// </summary>
        /// <param name="model">принтер, чьи параметры порта нужно узнать.</param>
        public static PortSettings GetPrinterPortSettings(PrinterModel model)
        {
            // Models not listed fall through to the default branch and get Default unchanged.
            switch (model)
            {
                // The 8N1 and handshake assignments here repeat Default's values; only the speed
                // and the parity replacement byte actually differ.
                case PrinterModel.AV268:
                    var av268Settings = Default;
                    av268Settings.BaudRate = 115200; // Производитель рекомендует устанавливать максимальную скорость обмена по порту
                    av268Settings.Parity = Parity.None;
                    av268Settings.StopBits = StopBits.One;
                    av268Settings.DtrEnable = false;
                    av268Settings.RtsEnable = false;

                    av268Settings.ParityReplace = 0x01; // устанавливаем этот байт при ошибке контроля четности

                    return av268Settings;

                // Runs at 19200 baud with DTR raised; RTS stays off and the encoding stays ASCII.
                case PrinterModel.CitizenCST2000:
                    var citizenSettings = Default;
                    citizenSettings.BaudRate = 19200;
                    citizenSettings.DtrEnable = true;
                    citizenSettings.Parity = Parity.None;
                    citizenSettings.StopBits = StopBits.One;

                    return citizenSettings;

                // Runs at 19200 baud with both DTR and RTS raised, and text is encoded as UTF-16
                // through Encoding.Unicode.
                case PrinterModel.CitizenPPU700:
                    var citizenPPU700Settings = Default;
                    citizenPPU700Settings.BaudRate = 19200;
                    citizenPPU700Settings.Parity = Parity.None;
                    citizenPPU700Settings.StopBits = StopBits.One;
                    citizenPPU700Settings.RtsEnable = true;
                    citizenPPU700Settings.DtrEnable = true;
                    citizenPPU700Settings.Encoding = Encoding.Unicode;

                    return citizenPPU700Settings;

                // Both Custom models share one branch: 19200 baud, DTR raised, RTS left off, and
                // UTF-16 encoding.
                case PrinterModel.CustomTG2480:
                case PrinterModel.CustomVKP80:
                    var customTG2480Settings = Default;
                    customTG2480Settings.BaudRate = 19200;
                    customTG2480Settings.DtrEnable = true;
                    customTG2480Settings.Encoding = Encoding.Unicode;

                    return customTG2480Settings;

                // Both Star models use Default exactly, with no overrides.
                case PrinterModel.Star:
                case PrinterModel.StarEscPos:
                    var starSettings = Default;
                    return starSettings;

                // Runs at 19200 baud with DTR and RTS raised, and uses code page 866 for text.
                case PrinterModel.EpsonEUT422:                
                    var epsonEUT422PPU700Settings = Default;
                    epsonEUT422PPU700Settings.BaudRate = 19200;
                    epsonEUT422PPU700Settings.DtrEnable = true;
                    epsonEUT422PPU700Settings.RtsEnable = true;
                    epsonEUT422PPU700Settings.Parity = Parity.None;
                    epsonEUT422PPU700Settings.Encoding = Encoding.GetEncoding(866);

                    return epsonEUT422PPU700Settings;
                    
                // Only the speed differs from Default; the other assignments restate Default's
                // values.
                case PrinterModel.TerminalFA:
                    var settings = Default;
                    settings.BaudRate = 115200;
                    settings.DataBits = 8;
                    settings.Parity = Parity.None;
                    settings.StopBits = StopBits.One;
                    return settings;

                default:
                    return Default;
            }
        }

        // Порты монетоприёмника hardware.
        public static PortSettings GetCoinSolvePortSettings(CoinAcceptorModel model)
        {
            // The switch has only a default branch, so every coin acceptor model gets these
            // settings, and they equal Default's values.
            switch (model)
            {
                default:
                    var championSettings = Default;
                    championSettings.BaudRate = 9600;
                    championSettings.Parity = Parity.None;
                    championSettings.StopBits = StopBits.One;
                    championSettings.DtrEnable = false;

                    return championSettings;

            }
            return Default;
        }

        /// <summary>
        /// Порт для WatchDog.
        /// </summary>
        /// <param name="model">WatchDog, чьи параметры порта нужно узнать.</param>
        public static PortSettings GetWatchDogPortSettings(WatchDogModel model)
        {
            // На данный момент все WatchDog используют одни и те же настройки порта.
            return Default;
        }

        /// <summary>
        /// Порт для хоппера.
        /// </summary>
        /// <param name="model">хоппер, чьи параметры порта нужно узнать.</param>
        public static PortSettings GetCoinHopperPortSettings(CoinHopperModel model)
        {
            // Only CubeMkIIPulse changes anything, raising the speed to 19200 baud; every other
            // hopper gets Default.
            switch (model)
            {
                case CoinHopperModel.CubeMkIIPulse:
                    var hopperSettings = Default;
                    hopperSettings.BaudRate = 19200;

                    return hopperSettings;

                default:
                    return Default;
            }
        }

        /// <summary>
        /// Порт для диспенсера.
        /// </summary>
        /// <param name="model">диспенсер, чьи параметры порта нужно узнать.</param>
        public static PortSettings GetDispenserPortSettings(BillDispenserModel model)
        {
            // На данный момент все диспенсеры используют одни и те же настройки порта.
            return Default;
        }

        /// <summary>
        /// The model argument is not read, so every cashless device gets Default.
        /// </summary>
        public static PortSettings GetCashlessPortSettings(CashlessDeviceModel model)
        {
            // На данный момент все кэшлес-устройства используют одни и те же настройки порта.
            return Default;
        }
    }
}
