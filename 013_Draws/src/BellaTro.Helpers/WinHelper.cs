namespace BellaTro.Helpers
{
    /// <summary>
    /// Запрос выплаты выигрыша по билету
    /// </summary>
    public class WinHelper
    {
        public WinHelper(long phoneNumber, long ticketId, string pinCode, decimal sum)
        {
            PhoneNumber = phoneNumber;
            TicketID = ticketId;
            PinCode = pinCode;
            Sum = sum;
        }

        public long PhoneNumber { get; private set; }

        public long TicketID { get; private set; }

        /// <summary>
        /// Код из SMS о выигрыше
        /// </summary>
        public string PinCode { get; private set; }

        public decimal Sum { get; private set; }
    }
}
