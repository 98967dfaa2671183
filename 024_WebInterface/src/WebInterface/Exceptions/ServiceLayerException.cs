/*
 * Base exception for service-layer errors, constructed only with a message string.
 */
using System;

namespace WebInterface.Exceptions
{
    public class ServiceLayerException : Exception
    {
        public ServiceLayerException(string message)
            : base(message)
        {
        }
    }
}
