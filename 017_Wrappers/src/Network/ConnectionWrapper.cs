/*
 * Wraps DotRas dial-up handling and a few reachability checks behind static members. The static
 * constructor builds one shared RasDialer pointed at the all-users phone book. It also builds one
 * RasConnectionWatcher whose Connected and Disconnected events are re-raised as this class's own
 * static events. Dial looks up stored credentials through GetCredential, dials, and falls back to
 * the per-user phone book on one specific RAS error. The close, test and lookup members are
 * separate calls that mostly log failures and return a default value instead of throwing.
 */
namespace Network
{
    using DotRas;
    using Helpers.Tracing;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;

    public static class ConnectionWrapper
    {
        /// <summary>
        /// Shared by every Dial call; Dial overwrites its EntryName and PhoneBookPath each time, so
        /// its settings always reflect the most recent call.
        /// </summary>
        private static RasDialer Dialer { get; set; }

        /// <summary>
        /// Kept for the lifetime of the class so its connect and disconnect notifications keep
        /// reaching the handlers wired in the static constructor.
        /// </summary>
        private static RasConnectionWatcher Watcher { get; set; }

        /// <summary>
        /// Probe targets for TestConnection; the second address is pinged only when the first ping
        /// does not succeed.
        /// </summary>
        private static IPAddress IPToPing { get; set; }
        private static IPAddress IPToPing2 { get; set; }

        public static event EventHandler Connected;

        public static event EventHandler Disconnected;

        /// <summary>
        /// Runs once before the class is first used, and turns raising events on immediately, so
        /// subscribers to Connected and Disconnected get notifications without any explicit start
        /// call.
        /// </summary>
        static ConnectionWrapper()
        {
            Dialer = new RasDialer();
            Dialer.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers);

            Watcher = new RasConnectionWatcher();
            Watcher.EnableRaisingEvents = true;
            Watcher.Disconnected += watcher_Disconnected;
            Watcher.Connected += watcher_Connected;

            IPToPing = IPAddress.Parse("8.8.8.8");
            IPToPing2 = IPAddress.Parse("77.88.8.8");
        }

        public static bool ActiveConnectionsExists
        {
            get
            {
                try
                {                    
                    // Any exception from the query is logged and the getter then reports true, so
                    // callers see a failed lookup the same way as existing connections.
                    if (Dialer.GetActiveConnections().Count > 0)
                        return true;

                    return false;
                }
                catch (Exception ex)
                {
                    Logs.Trace(ex, TraceCategoryEnum.Error);
                }

                return true;
            }
        }

        /// <summary>
        /// Hangs up each active connection, giving each one a second attempt. It returns false at
        /// the first connection that fails twice, leaving any later ones connected, and false on
        /// any exception. A null or empty list returns true.
        /// </summary>
        public static bool CloseActiveConnections()
        {
            try
            {
                ReadOnlyCollection<RasConnection> connections = Dialer.GetActiveConnections();
                if (connections != null)
                {
                    foreach (RasConnection conn in connections)
                    {
                        if (!conn.HangUp())
                        {
                            if (!conn.HangUp())                            
                                return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Delegates to an external helper that returns nothing; errors are logged and swallowed,
        /// so callers cannot tell whether anything was hung up.
        /// </summary>
        public static void CloseActiveConnections2()
        {
            try
            {
                ExternalLibsWrappers.Entries.HandUp();
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
        }

        /// <summary>
        /// Returns true when the dial produces a handle that is neither invalid nor closed. When
        /// GetCredential returns null, the entry is dialed without explicit credentials.
        /// </summary>
        public static bool Dial(string entryName)
        {
            try
            {
                Dialer.EntryName = entryName;
                // Set again on every call because the fallback path below may have left the shared
                // dialer on the per-user phone book.
                Dialer.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers);
                NetworkCredential credential = GetCredential(entryName);

                RasHandle rasHandle;
                if (credential == null)
                    rasHandle = Dialer.Dial();
                else
                    rasHandle = Dialer.Dial(credential);

                if (!rasHandle.IsInvalid && !rasHandle.IsClosed)
                    return true;

                return false;
            }
            catch (RasException ex)
            {
                // Only RAS error 623 triggers a retry against the per-user phone book. Every other
                // RasException is rethrown from this catch clause, and because a sibling catch
                // does not see exceptions thrown inside a catch clause, it reaches the caller
                // instead of returning false.
                if (ex.ErrorCode == 623)
                {
                    try
                    {
                        Dialer.PhoneBookPath = RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User);
                        NetworkCredential credential = GetCredential(entryName);

                        RasHandle rasHandle;
                        if (credential == null)
                            rasHandle = Dialer.Dial();
                        else
                            rasHandle = Dialer.Dial(credential);

                        if (!rasHandle.IsInvalid && !rasHandle.IsClosed)
                            return true;

                        return false;
                    }
                    catch(RankException)
                    {
                        throw;
                    }
                    catch (Exception ex1)
                    {
                        Logs.Trace(ex1, TraceCategoryEnum.Error);
                        return false;
                    }
                }
                else
                    throw;
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
                return false;
            }
        }

        /// <summary>
        /// Sends one ping to the first address and, only if that does not return Success, one to
        /// the second; true if either succeeds. Any exception is logged and yields false.
        /// </summary>
        public static bool TestConnection
        {
            get
            {
                bool result = false;
                try
                {
                    using (Ping ping = new Ping())
                    {
                        if (ping.Send(IPToPing).Status == IPStatus.Success)
                            result = true;
                        else
                            if (ping.Send(IPToPing2).Status == IPStatus.Success)
                                result = true;
                    }
                }
                catch (Exception ex)
                {
                    Logs.Trace(ex, TraceCategoryEnum.Error);
                }
                return result;
            }
        }

        public static bool NetworkIsAvailable
        {
            get
            { 
                return NetworkInterface.GetIsNetworkAvailable();
            }
        }

        /// <summary>
        /// True as soon as any PPP-type interface is operationally up, whatever connection it
        /// belongs to.
        /// </summary>
        public static bool ModemNetworkIsAvailable
        {
            get
            { 
                NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface i in interfaces)
                    if (i.NetworkInterfaceType == NetworkInterfaceType.Ppp && i.OperationalStatus == OperationalStatus.Up)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Exceptions from the entry lookup are not caught here and go to the caller.
        /// </summary>
        public static string GetDeviceName(string entryName)
        {
            return Ras.RasEntry.GetEntry(entryName).DeviceName;
        }

        /// <summary>
        /// Searches only the all-users phone book; a missing entry makes First throw, which is
        /// logged and turned into an empty string.
        /// </summary>
        public static string GetNumberToDial(string entryName)
        {
            try
            {
                using (RasPhoneBook pb = new RasPhoneBook())
                {
                    pb.Open(RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers));
                    return pb.Entries.First(x => x.Name == entryName).PhoneNumber;
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
                return String.Empty;
            }
        }

        /// <summary>
        /// The sender passed on is the shared watcher rather than the incoming sender argument; the
        /// event args are forwarded unchanged.
        /// </summary>
        static private void watcher_Connected(object sender, RasConnectionEventArgs e)
        {
            if (Connected != null)
                Connected(Watcher, e);
        }

        static private void watcher_Disconnected(object sender, RasConnectionEventArgs e)
        {
            if (Disconnected != null)
                Disconnected(Watcher, e);
        }

        /// <summary>
        /// Reuses one RasPhoneBook: if the all-users book has no entries at all, the per-user book
        /// is opened instead. Any failure, including no entry with this name, is logged and returns
        /// null, which makes Dial dial without credentials.
        /// </summary>
        static private NetworkCredential GetCredential(string entryName)
        {
            try
            {
                using (RasPhoneBook pb = new RasPhoneBook())
                {
                    pb.Open(RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.AllUsers));
                    if (pb.Entries.Count == 0)
                        pb.Open(RasPhoneBook.GetPhoneBookPath(RasPhoneBookType.User));

                    return pb.Entries.First(x => x.Name == entryName).GetCredentials();
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
                return null;
            }
        }
    }
}
