/*
 * Shuts down a proxy channel, trying an orderly Close first and falling back to Abort, without
 * letting any exception reach the caller.
 */
using System.ServiceModel;

namespace WebInterface
{
    /// <summary>
    /// Класс для закрытия объекта прокси
    /// </summary>
    public class ProxyDestroyer
    {
        /// <summary>
        /// Закрывает объект прокси
        /// </summary>
        /// <param name="proxy">Объект прокси для закрытия</param>
        public void DestroyProxyObject(IRouterService proxy)
        {
            ICommunicationObject proxyChannel = proxy as ICommunicationObject;
            // Null proxies and proxies that are not communication objects are skipped.
            if (proxyChannel != null)
            {
                // This outer catch swallows anything that Abort itself throws.
                try
                {
                    try
                    {
                        proxyChannel.Close();
                    }
                    catch (CommunicationException)
                    {
                        // After Close fails, Abort tears the channel down without waiting.
                        proxyChannel.Abort();
                    }
                    catch (System.TimeoutException)
                    {
                        proxyChannel.Abort();
                    }
                    catch (System.Exception)
                    {
                        proxyChannel.Abort();
                    }
                }
                catch
                {
                }
            }
        }
    }
}
