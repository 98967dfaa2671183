/*
 * Defines the NRI13 coin acceptor. It starts with all sixteen channel bits set in the mask and
 * maps sorter paths to coin values, using values read by GetCoinValues first and a fixed table
 * otherwise.
 */
using hardware.Common.PortSettings;
using hardware.Common.Enums;
using Helpers;

namespace CCTalk
{
    public class NRI13 : BaseCCTalkDevice
    {
        public NRI13(string portName, PortSettings settings)
            : base(portName, settings)
        {
            mInhibitMask = new byte[] { 0xFF, 0xFF };
        }

        public override CoinAcceptorModel CoinAcceptorType
        {
            get { return CoinAcceptorModel.NRI13; }
        }

        public override string CoinAcceptor
        {
            get
            {
                return EnumHelper.GetTypeDescription(CoinAcceptorType);
            }
        }

        /// <summary>
        /// A positive value in mCoinValues takes priority; otherwise channel 4 gives 2 and channel
        /// 12 gives 10. A channel outside the table, such as 15, gives 0, which WorkCycle ignores.
        /// </summary>
        protected override int GetNominalByChannel(int channel)
        {
            int nominal = 0;
            if (mCoinValues != null && mCoinValues.Count > 0 && mCoinValues.TryGetValue(channel, out nominal) && nominal > 0)
                return nominal;
            if (channel == 1 || channel == 2 || channel == 9)
                nominal = 1;
            else if (channel == 3 || channel == 4 || channel == 10)
                nominal = 2;
            else if (channel == 5 || channel == 6 || channel == 11)
                nominal = 5;
            else if (channel == 7 || channel == 8 || channel == 12 || channel == 13 || channel == 14)
                nominal = 10;
            return nominal;
        }
    }
}
