/*
 * Reads and writes settings of device entries under one fixed registry class key in
 * HKEY_LOCAL_MACHINE, matching subkeys by their FriendlyName value. GetModemPortName matches
 * against the device name of a RAS entry and returns that subkey's AttachedTo value. SetAPNString
 * writes the given string to UserInit on every subkey whose FriendlyName equals the device name.
 * Both methods scan all subkeys instead of stopping at the first match.
 */
namespace Network
{
    using Microsoft.Win32;
    using Helpers.Tracing;
    using System;
    using Ras;

    public static class RegistryHelper
    {
        /// <summary>
        /// Returns null when no subkey matches; when several match, the last one scanned that has
        /// an AttachedTo value wins. RasEntry.GetEntry is called again for every subkey that has a
        /// FriendlyName. Errors on a single subkey, such as a match without AttachedTo, are logged
        /// and skipped.
        /// </summary>
        public static string GetModemPortName(string connectionName)
        {
            string result = null;
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{4D36E96D-E325-11CE-BFC1-08002BE10318}"))
                {
                    string[] names = rk.GetSubKeyNames();
                    foreach (string name in names)
                    {
                        try
                        {
                            using (RegistryKey instance = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{4D36E96D-E325-11CE-BFC1-08002BE10318}\" + name))
                            {
                                if (instance.GetValue("FriendlyName") != null)
                                {
                                    if (instance.GetValue("FriendlyName").ToString() == RasEntry.GetEntry(connectionName).DeviceName)
                                    {
                                        result = instance.GetValue("AttachedTo").ToString();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logs.Trace(ex, TraceCategoryEnum.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
            }
            return result;
        }

        /// <summary>
        /// Opens each subkey for writing under LocalMachine. Any error on one subkey ends the whole
        /// scan and returns false after logging, while subkeys updated before it keep the new
        /// value. Returns true when the scan finishes, even if no subkey matched.
        /// </summary>
        public static bool SetAPNString(string APN, string deviceName)
        {
            RegistryKey rk = null;
            try
            {
                rk = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{4D36E96D-E325-11CE-BFC1-08002BE10318}");
                string[] names = rk.GetSubKeyNames();
                foreach (string name in names)
                {
                    RegistryKey instance = null;
                    try
                    {
                        instance = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Class\{4D36E96D-E325-11CE-BFC1-08002BE10318}\" + name, true);
                        if (instance.GetValue("FriendlyName") != null && instance.GetValue("FriendlyName").ToString() == deviceName)
                        {
                            instance.SetValue("UserInit", APN);
                        }
                    }
                    catch
                    {
                        throw;
                    }
                    finally
                    {
                        // Each subkey handle is closed here whether or not it was written; the
                        // parent key is closed in the outer finally.
                        if (instance != null)
                            instance.Close();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logs.Trace(ex, TraceCategoryEnum.Error);
                return false;
            }
            finally
            {
                if (rk != null)
                    rk.Close();
            }
        }
    }
}
