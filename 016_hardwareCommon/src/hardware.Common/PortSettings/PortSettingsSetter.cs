/*
 * Copies every field of a PortSettings object onto a SerialPort, and does nothing when either
 * argument is null.
 */
using System.IO.Ports;
using Helpers.Tracing;

namespace hardware.Common.PortSettings
{
    public static class PortSettingsSetter
    {
        /// <summary>
        /// Устанавливает параметры для указанного порта.
        /// </summary>
        /// <param name="port">порт.</param>
        /// <param name="settings">параметры.</param>
        public static void SetPortSettings(SerialPort port, PortSettings settings)
        {
            try
            {
                if (settings != null && port != null)
                {
                    // Properties are set in this order; if one setter throws, the ones already set
                    // stay applied and the rest are skipped.
                    port.BaudRate = settings.BaudRate;
                    port.DataBits = settings.DataBits;
                    port.DtrEnable = settings.DtrEnable;
                    port.RtsEnable = settings.RtsEnable;
                    port.Parity = settings.Parity;
                    port.ParityReplace = settings.ParityReplace;
                    port.StopBits = settings.StopBits;
                    port.Encoding = settings.Encoding;
                }
            }
            catch (System.Exception ex)
            {
                // The exception is only logged, so the caller cannot tell that the port was left
                // partly configured.
                Logs.Trace(ex, TraceCategoryEnum.Exception);
            }
        }
    }
}
