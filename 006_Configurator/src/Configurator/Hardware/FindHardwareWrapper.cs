/*
 * Auto-detects kiosk peripherals on the machine's serial ports and records the port and port
 * settings each one answered on. Find first narrows the system port list to ports that can
 * actually be opened. It then probes that shared list for each device kind in a fixed order: coin
 * hopper, bill acceptor, coin acceptor, watchdog, printer, dispenser, cashless. Each Find* probe
 * returns true with a filled line object on its first match, and Find removes that port from the
 * list so later probes never touch it. Probe failures are logged and treated as not found, so
 * HardwareFindResult keeps null for every device that did not answer.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CCTalk;
using CCTalk.Structs;
using Configurator.Structs;
using Core.Settings.Custom.Hardware.Devices;
using Cashregisters;
using Cashregisters.TerminalFA;
using KitPos;
using Galratix;
using CubeMkIIPulse;
using hardware.Common.Enums;
using hardware.Common.PortSettings;
using hardware.Common.Printers;
using Helpers.Tracing;

namespace Configurator.Hardware
{
    /// <summary>
    /// Holds no state; every call to Find does a complete new scan of the ports.
    /// </summary>
    static class FindHardwareWrapper
    {
        /// <summary>
        /// The generic printer search tries these rates in this order. The Star pass reuses only
        /// the first two entries and walks them backwards: 9600 first, then 19200.
        /// </summary>
        private static readonly int[] BaudRates = new[] { 19200, 9600, 38400, 57600, 115200 };

        /// <summary>
        /// Never throws. An exception ends the remaining probes, but the partly filled result is
        /// still returned. The result is empty when no port could be opened.
        /// </summary>
        public static HardwareFindResult Find()
        {
            var result = new HardwareFindResult();

            try
            {
                // This mutable list is shared by every probe loop below, so the order of the loops
                // sets precedence. For example, a port claimed by the hopper is never offered to
                // the printer probe.
                var ports = GetAvailablePorts();

                if (ports.Count == 0)
                    return result;

                // Each block below follows the same pattern: try every port still free, and keep
                // only the first one that answers.
                CoinHopperLine coinHopperLine = null;
                foreach (var portName in ports)
                {
                    if (FindCoinHopper(portName, out coinHopperLine))
                    {
                        result.CoinHopper = coinHopperLine;
                        // Removing from the list being enumerated works only because the loop
                        // breaks right after. Another iteration would make the enumerator throw
                        // InvalidOperationException, and the outer catch would then skip every
                        // remaining device kind.
                        ports.Remove(portName);
                        break;
                    }
                }

                ValidatorLine billAcceptorLine = null;
                foreach (var portName in ports)
                {
                    if (FindBillAcceptor(portName, out billAcceptorLine))
                    {
                        result.Validator = billAcceptorLine;
                        ports.Remove(portName);
                        break;
                    }
                }

                CoinSolveLine coinAcceptorLine = null;
                foreach (var portName in ports)
                {
                    if (FindCoinAcceptor(portName, out coinAcceptorLine))
                    {
                        result.CoinSolve = coinAcceptorLine;
                        ports.Remove(portName);
                        break;
                    }
                }

                WatchDogLine watchDogLine = null;
                foreach (var portName in ports)
                {
                    if (FindWatchDog(portName, out watchDogLine))
                    {
                        result.WatchDog = watchDogLine;
                        ports.Remove(portName);
                        break;
                    }
                }

                // The printer probe runs after the watchdog and the acceptors, so it sees only
                // ports that none of them claimed.
                PrinterLine printerLine = null;
                foreach (var portName in ports)
                {
                    if (FindPrinter(portName, out printerLine))
                    {
                        result.Printer = printerLine;
                        ports.Remove(portName);
                        break;
                    }
                }

                DispenserLine dispenserLine = null;
                foreach (var portName in ports)
                {
                    if (FindDispenser(portName, out dispenserLine))
                    {
                        result.Dispenser = dispenserLine;
                        ports.Remove(portName);
                        break;
                    }
                }

                CashlessLine cashlessLine = null;
                foreach (var portName in ports)
                {
                    if (FindCashless(portName, out cashlessLine))
                    {
                        result.Cashless = cashlessLine;
                        ports.Remove(portName);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only traced. Devices found before the failure stay in the result.
                Logs.Trace("FindHardwareWrapper.Find()", ex);
            }

            return result;
        }

        /// <summary>
        /// Returns the names of ports that can be opened and closed right now. Ports whose Open
        /// throws, for example because they are busy, are dropped without logging. Exceptions from
        /// GetPortNames itself reach Find's catch.
        /// </summary>
        private static List<string> GetAvailablePorts()
        {
            try
            {
                var portNames = SerialPort.GetPortNames();

                // No ports reported: an empty list is returned at once, and Find then returns an
                // empty result.
                if (portNames.Length == 0)
                    return portNames.ToList();

                var ports = new List<string>();

                foreach (var portName in portNames)
                {
                    using (var sp = new SerialPort(portName))
                    {
                        try
                        {
                            sp.Open();
                            ports.Add(portName);
                        }
                        catch
                        {
                            // The port is skipped without being added. The finally block below
                            // still runs.
                            continue;
                        }
                        finally
                        {
                            // Close is needed only when Open succeeded. Close errors are swallowed
                            // so that one bad port cannot stop the scan of the others.
                            if (sp.IsOpen)
                            {
                                try
                                {
                                    sp.Close();
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }

                return ports;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Tries three hopper drivers at address 0, in turn, each with its own default port
        /// settings: CubeMkIIPulse, then CubeMkII over ccTalk, then SA595LC. The first driver whose
        /// Init returns true wins, and the line takes that driver's model and coin nominal.
        /// </summary>
        private static bool FindCoinHopper(string portName, out CoinHopperLine coinHopperLine)
        {
            coinHopperLine = null;

            try
            {
                using (var sp = new SerialPort(portName))
                {
                    int address = 0;

                    PortSettings settings = null;

                    settings = DefaultSettings.GetCoinHopperPortSettings(CoinHopperModel.CubeMkIIPulse);
                    var cubemkii2 = new CubeMkIIPulse.CubeMkIIPulse(portName, address, settings);

                    if(cubemkii2.Init())
                    {
                        coinHopperLine = new CoinHopperLine()
                        {
                            Model = cubemkii2.HopperModel,
                            CoinNominal = cubemkii2.Nominal
                        };

                        // The line stores the exact settings object the successful Init used, so
                        // later use of the hopper reopens the port with values known to work.
                        coinHopperLine.PortName = portName;
                        coinHopperLine.Settings = settings;

                        return true;
                    }

                    settings = DefaultSettings.GetCoinHopperPortSettings(CoinHopperModel.CubeMkIICCTalk);
                    var cubemkii = new CubeMkII(portName, address, settings);

                    if (cubemkii.Init())
                    {
                        coinHopperLine = new CoinHopperLine()
                        {
                            Model = cubemkii.HopperModel,
                            CoinNominal = cubemkii.Nominal
                        };

                        coinHopperLine.PortName = portName;
                        coinHopperLine.Settings = settings;

                        return true;
                    }

                    settings = DefaultSettings.GetCoinHopperPortSettings(CoinHopperModel.SA595LC);
                    var sa595lc = new SA595LC(portName, address, settings);

                    if(sa595lc.Init())
                    {
                        coinHopperLine = new CoinHopperLine()
                        {
                            Model = sa595lc.HopperModel,
                            CoinNominal = sa595lc.Nominal
                        };

                        coinHopperLine.PortName = portName;
                        coinHopperLine.Settings = settings;

                        return true;
                    }
                }
            }
            catch(Exception ex)
            {
                // An exception from any driver ends this probe as not found. Drivers later in the
                // sequence are then not tried on this port.
                Logs.Error(ex, "FindHardwareWrapper.FindCoinHopper(...)");
            }

            return false;
        }

        /// <summary>
        /// Opens the port with CCNet defaults, writes a fixed request frame and waits 50 ms.
        /// Whatever has arrived by then is read. A reply of at least 6 bytes whose first two bytes
        /// equal the first two of the request is taken as a CCNet bill acceptor.
        /// </summary>
        private static bool FindBillAcceptor(string portName, out ValidatorLine billAcceptorLine)
        {
            billAcceptorLine = null;

            try
            {
                using (SerialPort sp = new SerialPort(portName))
                {
                    var settings = DefaultSettings.GetBillAcceptorPortSettings(BillAcceptorModel.CCNet);

                    PortSettingsSetter.SetPortSettings(sp, settings);

                    // One-second timeouts keep a silent or stuck port from blocking the whole
                    // scan.
                    sp.ReadTimeout = sp.WriteTimeout = 1000;

                    sp.Open();

                    byte[] enableFlags = { 0x02, 0x03, 0x0C, 0x34, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFE, 0xF7 };
                    sp.Write(enableFlags, 0, enableFlags.Length);

                    // Gives the device time to reply. Only bytes already received after this pause
                    // are considered, so a slower device is reported as not found.
                    System.Threading.Thread.Sleep(50);

                    // The buffer is sized to what is already waiting, so Read does not wait for
                    // more. With nothing received the length is 0, and the check below fails.
                    byte[] buffer = new byte[sp.BytesToRead];

                    sp.Read(buffer, 0, buffer.Length);

                    // An answer shorter than 6 bytes, or one with different leading bytes, falls
                    // through to return false. The port is closed when the using block is left.
                    if (buffer.Length >= 6 && buffer[0] == 0x02 && buffer[1] == 0x03)
                    {
                        billAcceptorLine = new ValidatorLine()
                        {
                            Model = BillAcceptorModel.CCNet
                        };

                        billAcceptorLine.PortName = portName;
                        billAcceptorLine.Settings = DefaultSettings.GetBillAcceptorPortSettings(BillAcceptorModel.CCNet);

                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Error(ex, "FindHardwareWrapper.FindBillAcceptor(...)");
            }

            return false;
        }

        /// <summary>
        /// Runs three passes and returns on the first match. First, PrinterSearcher.TryToSearch at
        /// each rate in BaudRates with the search defaults. Next, a Star check with Star defaults
        /// at 9600, then 19200. Last, a single TerminalFA check with its own defaults. Every
        /// attempt uses a fresh SerialPort that is closed in its finally block, so a failed attempt
        /// does not leave the port locked for the next one.
        /// </summary>
        private static bool FindPrinter(string portName, out PrinterLine printerLine)
        {
            printerLine = null;

            PortSettings settings;

            PrinterModel model = PrinterModel.None;

            try
            {
                for (int i = 0; i < BaudRates.Length; i++)
                {
                    settings = DefaultSettings.SearchDefault;

                    // The baud rate set here travels into the returned line, so the stored
                    // settings record the rate at which the printer answered.
                    settings.BaudRate = BaudRates[i];

                    using (SerialPort sp = new SerialPort(portName))
                    {
                        try
                        {
                            PortSettingsSetter.SetPortSettings(sp, settings);

                            sp.ReadTimeout = sp.WriteTimeout = 1000;

                            sp.Open();

                            // Discards leftover bytes from earlier attempts or device chatter, so
                            // the search sees only the reply to its own query.
                            sp.DiscardInBuffer();
                            sp.DiscardOutBuffer();

                            // TryToSearch also reports the model it recognised, and that model is
                            // stored in the line instead of a fixed one.
                            if (PrinterSearcher.TryToSearch(sp, out model))
                            {
                                printerLine = GetPrinterLine(portName, model, settings);

                                return true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure at one rate is only traced, and the loop goes on to the
                            // next rate.
                            Logs.Trace(ex);
                        }
                        finally
                        {
                            try
                            {
                                if (sp.IsOpen)
                                    sp.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // The index runs 1 then 0, so BaudRates[1] = 9600 is tried before BaudRates[0] =
                // 19200.
                for (int i = 1; i >= 0; i--)
                {
                    settings = DefaultSettings.GetPrinterPortSettings(PrinterModel.Star);

                    settings.BaudRate = BaudRates[i];

                    using (SerialPort sp = new SerialPort(portName))
                    {
                        try
                        {
                            PortSettingsSetter.SetPortSettings(sp, settings);

                            sp.ReadTimeout = sp.WriteTimeout = 1000;

                            sp.Open();

                            sp.DiscardInBuffer();
                            sp.DiscardOutBuffer();

                            if (PrinterSearcher.IsItStarPrinter(sp))
                            {
                                printerLine = GetPrinterLine(portName, PrinterModel.Star, settings);

                                return true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logs.Trace(ex);
                        }
                        finally
                        {
                            try
                            {
                                if (sp.IsOpen)
                                    sp.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // The TerminalFA check runs once, at the baud rate in that model's default
                // settings.
                settings = DefaultSettings.GetPrinterPortSettings(PrinterModel.TerminalFA);

                using (SerialPort sp = new SerialPort(portName))
                {
                    try
                    {
                        PortSettingsSetter.SetPortSettings(sp, settings);

                        sp.Open();

                        sp.DiscardInBuffer();
                        sp.DiscardOutBuffer();

                        if (TerminalFADevice.ItsYou(sp))
                        {
                            printerLine = GetPrinterLine(portName, PrinterModel.TerminalFA, settings);

                            return true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logs.Trace(ex);
                    }
                    finally
                    {
                        try
                        {
                            if (sp.IsOpen)
                                sp.Close();
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // This outer catch covers failures outside the per-attempt try blocks, for example
                // while getting default settings.
                Logs.Error(ex, "FindHardwareWrapper.FindPrinter(...)");
            }

            return false;
        }

        /// <summary>
        /// Opens the port with OSMP watchdog settings and 100 ms timeouts. It sends the four bytes
        /// 'O', 'S', 'P', 0x01 and waits 100 ms. The port is accepted only if the buffered reply
        /// text contains both "WDT" and "v1.00".
        /// </summary>
        private static bool FindWatchDog(string portName, out WatchDogLine watchDogLine)
        {
            watchDogLine = null;

            try
            {
                using (SerialPort sp = new SerialPort(portName))
                {
                    var settings = DefaultSettings.GetWatchDogPortSettings(WatchDogModel.OSMP);

                    PortSettingsSetter.SetPortSettings(sp, settings);

                    sp.ReadTimeout = sp.WriteTimeout = 100;

                    sp.Open();

                    byte[] request = new byte[] { (byte)'O', (byte)'S', (byte)'P', 0x01 };
                    sp.Write(request, 0, request.Length);

                    Thread.Sleep(100);

                    // If nothing arrived during the wait, the probe returns false without reading.
                    if (sp.BytesToRead != 0)
                    {
                        string data = sp.ReadExisting();

                        // Both substrings must appear somewhere in the reply. A reply with a
                        // different version text is rejected.
                        if (data.Contains("WDT") && data.Contains("v1.00"))
                        {
                            watchDogLine = new WatchDogLine()
                            {
                                Model = WatchDogModel.OSMP
                            };

                            watchDogLine.PortName = portName;
                            watchDogLine.Settings = DefaultSettings.GetWatchDogPortSettings(WatchDogModel.OSMP);

                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Error(ex, "FindHardwareWrapper.FindWatchDog(...)");
            }

            return false;
        }

        /// <summary>
        /// Runs a ccTalk handshake using NRI13 port settings. SimplePoll must return exactly one
        /// zero byte. DeviceTypeID must then name a coin acceptor. Finally VendorID picks the
        /// model, and any vendor other than NRI, MSC or ICT gives false.
        /// </summary>
        private static bool FindCoinAcceptor(string portName, out CoinSolveLine coinAcceptorLine)
        {
            coinAcceptorLine = null;

            try
            {
                using (SerialPort sp = new SerialPort(portName))
                {
                    var settings = DefaultSettings.GetCoinSolvePortSettings(CoinAcceptorModel.NRI13);

                    PortSettingsSetter.SetPortSettings(sp, settings);

                    sp.WriteTimeout = 500;
                    sp.ReadTimeout = 500;

                    sp.Open();

                    byte[] data = null;
                    string answer = String.Empty;

                    // The client talks over the already open sp. Closing the port stays with the
                    // using block.
                    var client = new CCTalkClient();
                    client.Port = sp;

                    // A poll reply that is null, has more than one byte, or is non-zero rejects
                    // the port before any further command is sent.
                    if (client.Send2(new SRequest(Command.SimplePoll), out data, 1) && data != null && data.Length == 1 && data[0] == 0)
                    {
                        if (client.Send2(new SRequest(Command.DeviceTypeID), out data, 1))
                        {
                            // Decoding starts at index 1, so the first byte of the reply is
                            // skipped. For example, 14 bytes give a 13-character string. An empty
                            // reply makes GetString throw, and the outer catch turns that into not
                            // found.
                            answer = Encoding.ASCII.GetString(data, 1, data.Length - 1);

                            // Matches "Coin Acceptor", "coinacceptor" or "Coin acceptor" anywhere
                            // in the text. Only the first letters of the two words may differ in
                            // case.
                            if (Regex.IsMatch(answer, @"[cC]oin ?[aA]cceptor"))
                            {
                                if (client.Send2(new SRequest(Command.VendorID), out data, 1))
                                {
                                    answer = Encoding.ASCII.GetString(data, 1, data.Length - 1);

                                    // The match is exact and case-sensitive, so extra characters
                                    // or different casing in the vendor text fall through to
                                    // false.
                                    switch (answer)
                                    {
                                        case "NRI":
                                        {
                                            coinAcceptorLine = new CoinSolveLine()
                                            {
                                                Model = CoinAcceptorModel.NRI13
                                            };

                                            coinAcceptorLine.PortName = portName;
                                            // Settings are fetched for the detected model. This
                                            // way Microcoin and ICT lines get their own defaults,
                                            // even though the probe itself ran with NRI13
                                            // settings.
                                            coinAcceptorLine.Settings = DefaultSettings.GetCoinSolvePortSettings(CoinAcceptorModel.NRI13);
                                            return true;
                                        }
                                        case "MSC":
                                        {
                                            coinAcceptorLine = new CoinSolveLine()
                                            {
                                                Model = CoinAcceptorModel.Microcoin
                                            };

                                            coinAcceptorLine.PortName = portName;
                                            coinAcceptorLine.Settings = DefaultSettings.GetCoinSolvePortSettings(CoinAcceptorModel.Microcoin);
                                            return true;
                                        }
                                        case "ICT":
                                        {
                                            coinAcceptorLine = new CoinSolveLine()
                                            {
                                                Model = CoinAcceptorModel.ICT
                                            };

                                            coinAcceptorLine.PortName = portName;
                                            coinAcceptorLine.Settings = DefaultSettings.GetCoinSolvePortSettings(CoinAcceptorModel.ICT);
                                            return true;
                                        }
                                    }
                                }
                            }
                        }                  
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Error(ex, "FindHardwareWrapper.FindCoinAcceptor(...)");
            }

            return false;
        }

        /// <summary>
        /// Builds a BaseGalratix driver with the generic dispenser defaults (model None) and a
        /// one-element nominal array. The port counts as a GalratixLDCM1000 only when Init returns
        /// exactly the string "O16T".
        /// </summary>
        private static bool FindDispenser(string portName, out DispenserLine dispenserLine)
        {
            dispenserLine = null;

            try
            {
                var settings = DefaultSettings.GetDispenserPortSettings(BillDispenserModel.None);

                // The result's CassetesNominals refers to this same array. Its single element
                // starts at 0, and it holds whatever it contains after Init.
                var nominals = new int[1];

                var galratix = new BaseGalratix(portName, nominals, settings);

                var version = galratix.Init();

                // The comparison is ordinal and case-sensitive. A null version simply fails it.
                if(version == "O16T")
                {
                    dispenserLine = new DispenserLine()
                    {
                        Model = BillDispenserModel.GalratixLDCM1000,
                        CassetesNominals = nominals
                    };

                    dispenserLine.PortName = portName;
                    // Stores the same settings object the driver was built with.
                    dispenserLine.Settings = settings;

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logs.Error(ex, "FindHardwareWrapper.FindDispenser(...)");
            }

            return false;
        }

        /// <summary>
        /// Probes with the KitPos cashless defaults and lets the driver's ItsYou decide. The
        /// credentials used for the probe are not copied into the result: Login and Password are
        /// left as empty strings.
        /// </summary>
        private static bool FindCashless(string portName, out CashlessLine cashlessLine)
        {
            cashlessLine = null;

            try
            {
                var settings = DefaultSettings.GetCashlessPortSettings(CashlessDeviceModel.KitPos);

                var kp = new KitPos.KitPos(portName, "login", "password", settings);

                if (kp.ItsYou())
                {
                    cashlessLine = new CashlessLine()
                    {
                        Model = CashlessDeviceModel.KitPos,
                        Login = string.Empty,
                        Password = string.Empty,
                        Settings = settings,
                        PortName = portName
                    };

                    return true;
                }
            }
            catch (Exception ex)
            {
                Logs.Error(ex, "FindHardwareWrapper.FindCashless(...)");
            }

            return false;
        }

        /// <summary>
        /// Shared by all three printer passes, so every match records the port, the model and the
        /// exact settings object it succeeded with.
        /// </summary>
        private static PrinterLine GetPrinterLine(string portName, PrinterModel model, PortSettings portSettings)
        {
            PrinterLine line = new PrinterLine();

            line.PortName = portName;
            line.Model = model;
            line.Settings = portSettings;

            return line;
        }
    }

    /// <summary>
    /// Collects what Find detected. Each property stays null when that device kind was not found on
    /// any port.
    /// </summary>
    class HardwareFindResult
    {
        /// <summary>
        /// Купюроприёмник
        /// </summary>
        public ValidatorLine Validator { get; set; }
        /// <summary>
        /// Принтер
        /// </summary>
        public PrinterLine Printer { get; set; }
        /// <summary>
        /// Монетоприёмник
        /// </summary>
        public CoinSolveLine CoinSolve { get; set; }
        /// <summary>
        /// Сторожевой таймер
        /// </summary>
        public WatchDogLine WatchDog { get; set; }
        /// <summary>
        /// Хоппер
        /// </summary>
        public CoinHopperLine CoinHopper { get; set; }
        /// <summary>
        /// Диспенсер купюр
        /// </summary>
        public DispenserLine Dispenser { get; set; }
        /// <summary>
        /// Кэшлесс
        /// </summary>
        public CashlessLine Cashless { get; set; }
    }
}
