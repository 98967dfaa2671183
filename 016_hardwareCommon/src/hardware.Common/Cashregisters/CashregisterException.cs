/*
 * Exception that carries a cash register state, set once at construction, together with the
 * message text.
 */
using System;

namespace hardware.Common.Cashregisters
{
    public class CashregisterException : Exception
    {
        public CashregisterStateEnum State { get; private set; }

        public CashregisterException(CashregisterStateEnum state, string error)
            : base(error)
        {
            State = state;
        }
    }
}
