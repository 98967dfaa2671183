/*
 * Service-layer exception subtype that passes its message to ServiceLayerException.
 */
namespace WebInterface.Exceptions
{
    public class SoapException : ServiceLayerException
    {
        public SoapException(string message)
            : base(message)
        {

        }
    }
}
