/*
 * Sealed exception type carrying no message or fields beyond Exception.
 */
using System;

namespace WebInterface.Exceptions
{
    public sealed class NoSuccessCallException : Exception
    {
    }
}
