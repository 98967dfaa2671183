namespace BellaTro.Helpers
{
    /// <summary>
    /// Смена PIN-кода игрока
    /// </summary>
    public class PinCodeHelper
    {
        public PinCodeHelper(long phoneNumber, string pinCode, string newPinCode)
        {
            PhoneNumber = phoneNumber;
            PinCode = pinCode;
            NewPinCode = newPinCode;
        }

        public long PhoneNumber { get; private set; }

        public string PinCode { get; private set; }

        public string NewPinCode { get; private set; }
    }
}
