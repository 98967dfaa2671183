using System;
using System.IO.Ports;
using System.Text;

namespace hardware.Common.PortSettings
{
    /// <summary>
    /// Параметры последовательного порта устройства; хранятся в настройках оборудования.
    /// </summary>
    [Serializable]
    public class PortSettings
    {
        public int BaudRate { get; set; }

        public int DataBits { get; set; }

        public Parity Parity { get; set; }

        public StopBits StopBits { get; set; }

        public bool DtrEnable { get; set; }

        public bool RtsEnable { get; set; }

        public Encoding Encoding { get; set; }

        public byte ParityReplace { get; set; }
    }
}
