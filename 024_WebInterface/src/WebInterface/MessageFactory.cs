using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel;

namespace WebInterface
{
    /// <summary>
    /// Interface to build Message object from Typed one and Typed message from Message one
    /// </summary>
    /// <typeparam name="T">Objects which we will restore from messages</typeparam>
    public static class MessageFactory<T>
    {
        /// <summary>
        /// Метод извлекает объект типа Т из Тогo Message
        /// </summary>
        /// <param name="message">Объект типа Message</param>
        /// <returns>Возвращает Типизированное сообщение типа Т</returns>
        public static T GetObjectFromMessage(string action, Message message)
        {
            // T must be a type TypedMessageConverter accepts, such as a message contract, and
            // action must match the message's action. A new converter is built on every call.
            TypedMessageConverter message_conveter = TypedMessageConverter.Create(typeof(T), action);
            T request = (T)message_conveter.FromMessage(message);
            return request;
        }

        /// <summary>
        /// Метод генерирует объект типа Message  используя параметры
        /// </summary>
        /// <param name="action">Действие сообщения</param>
        /// <param name="instance">Объект типа Т </param>
        /// <param name="messageVersion">Объект типа MessageVersion </param>
        /// <returns>Возвращает Сообщение типа Message</returns>
        public static Message SetMessageFromObject(string action, T instance, MessageVersion messageVersion)
        {
            Message m_message;
            TypedMessageConverter tm_converter = TypedMessageConverter.Create(typeof(T), action);

            // messageVersion must match the binding the message is sent over.
            m_message = tm_converter.ToMessage(instance, messageVersion);

            return m_message;
        }
    }
}
