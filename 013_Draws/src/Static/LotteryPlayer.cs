/*
 * Holds the player's phone, PIN, balance and ticket history as process-wide static state. LogIn
 * always clears everything first, then stores the phone and PIN only if they have 10 digits and 6
 * characters. Balance stays -1 after that, so LoggedIn turns true only once ChangeBalance sets a
 * non-negative value. ChangePin and SetTickets do nothing while LoggedIn is false.
 */
using System.CodeDom;
using System.Collections.Generic;
using BellaTro.Helpers;

namespace BellaTro.Static
{
    public static class LotteryPlayer
    {

        public static long PhoneNumber { get; private set; }
        public static string PinCode { get; private set; }
        public static decimal Balance { get; private set; }
        public static decimal BalanceDelta { get; set; }

        public static List<TicketHelper> TicketsHistory { get; private set; } = null;

        public static string PhoneString { get { return $"8{PhoneNumber:(###)###-##-##}"; } }

        /// <summary>
        /// Shows the stored balance plus BalanceDelta, with no decimals and a P suffix.
        /// </summary>
        public static string BalanceString { get { return $"{Balance + BalanceDelta:N0} P"; } }

        public static bool LoggedIn
        {
            get
            {
                // Before any LogIn or LogOut, PinCode is null. The phone check fails first,
                // because 0 has one digit, so Length is never read on null.
                if (PhoneNumber.ToString().Length != 10 || PinCode.Length != 6 || Balance < 0)
                    return false;
                return true;
            }
        }

        public static bool NeedUpdateBalance { get; set; } = false;

        public static void LogIn(long phonenumber, string pincode)
        {
            LogOut();
            if (phonenumber.ToString().Length == 10 && pincode.Length == 6)
            {
                PhoneNumber = phonenumber;
                PinCode = pincode;
            }
        }

        public static void LogOut()
        {
            BalanceDelta = 0;
            PhoneNumber = 0;
            PinCode = string.Empty;
            Balance = -1;
            TicketsHistory = null;
            NeedUpdateBalance = false;
        }

        public static void ChangeBalance(decimal newBalance)
        {
            Balance = newBalance;
            NeedUpdateBalance = false;
        }

        public static void ChangePin(string newPin)
        {
            if (LoggedIn)
                PinCode = newPin;
        }

        public static void SetTickets(List<TicketHelper> tickets)
        {
            if (LoggedIn)
                TicketsHistory = tickets;
        }
    }
}
