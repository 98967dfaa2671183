/*
 * Sends a player request, made of a numeric request kind plus text, and returns the service's text
 * answer. It follows the NormeVo classes with its own request type and without a terminal or
 * message ID. The mapper builds the request up front, and Process copies Answer back.
 */
using System;
using Helpers;
using ClientServer;

namespace DataTransferObjects
{
    /// <summary>
    /// Базовый класс сообщений Сто-Лото
    /// </summary>
    public abstract class NormeVoPlayer : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "88.1";
            }
        }

        public override string ExtensionData
        {
            get
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Запрос сервису
    /// </summary>
    public class Request_NormeVoPlayer : NormeVoPlayer
    {
        public Request_NormeVoPlayer()
        {
        }

        public Request_NormeVoPlayer(int requestType, string requestText)
        {
            PlayerRequestType = requestType;
            RequestText = requestText;
        }

        /// <summary>
        /// Only PlayerRequestType is marked SignedMember; RequestText is not.
        /// </summary>
        [SignedMember]
        public int PlayerRequestType { get; set; }
        public string RequestText { get; set; }

        public override bool IsValid
        {
            get
            {
                // The kind must be 1 or more and the text non-empty, so kind 0 or an empty text
                // makes the request invalid.
                if (PlayerRequestType < 1 || String.IsNullOrEmpty(RequestText)) return false;

                return true;
            }
        }
    }

    /// <summary>
    /// Ответ сервиса
    /// </summary>
    public class Response_NormeVoPlayer : NormeVoPlayer
    {
        public Response_NormeVoPlayer()
        {
        }

        public Response_NormeVoPlayer(string a)
        {
            Answer = a;
        }

        [SignedMember]
        public string Answer { get; set; }

        /// <summary>
        /// Answer is not checked, so a null answer is accepted.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Маппер запроса сервиса
    /// </summary>
    public class NormeVoPlayerMapper : ITypeDTOMapper
    {
        private Request_NormeVoPlayer adReq;
        public string Answer { get; set; }

        /// <summary>
        /// No validation happens here; see IsValid on the request.
        /// </summary>
        public NormeVoPlayerMapper(int requestType, string requestText)
        {
            this.adReq = new Request_NormeVoPlayer(requestType, requestText);
        }

        #region ITypeDTOMapper Members
        /// <summary>
        /// Returns the same request built in the constructor each time.
        /// </summary>
        public virtual BaseDTO getDTO() { return adReq; }
        public void Process(BaseDTO dto)
        {
            Response_NormeVoPlayer a = dto as Response_NormeVoPlayer;
            // Null or a different response type throws ArgumentException.
            if (a == null) { throw new ArgumentException("Неверный аргумент"); }
            Answer = a.Answer;
        }
        #endregion
    }
}
