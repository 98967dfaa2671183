/*
 * Defines two server-time exchanges, "12.0" and "12.1". Each has a member-less request and a
 * response holding a DateTime. ServerDateTime2 derives from ServerDateTime and changes only
 * RequestType, so it inherits the empty ExtensionData. The response Answer is not marked
 * SignedMember, so signatures cover only the inherited type and extension members. Each mapper
 * builds its request in its constructor and returns it from getDTO. Its Process copies Answer from
 * the matching response type only.
 */
using System;
using System.Security.Cryptography;

namespace DataTransferObjects
{
    public abstract class ServerDateTime : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "12.0";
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
    /// Запрос на получение серверного времени
    /// </summary>
    public class Request_ServerDateTime : ServerDateTime
    {
        /// <summary>
        /// There is nothing to check, so the request is always valid.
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
    /// Ответ на запрос получения серверного времени
    /// </summary>
    public class Response_ServerDateTime : ServerDateTime
    {
        /// <summary>
        /// Not signed. It defaults to DateTime's default value when no reply has set it.
        /// </summary>
        public DateTime Answer {get; set;}

        public Response_ServerDateTime()
        { 
        }

        public Response_ServerDateTime(DateTime sdt)
        {
            Answer = sdt;
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    public class ServerDateTimeMapper : ITypeDTOMapper
    {
        /// <summary>
        /// Created once, so repeated getDTO calls return the same request object.
        /// </summary>
        private Request_ServerDateTime sdtReq;
        public DateTime Answer { get; set; }

        public ServerDateTimeMapper()
        {
            sdtReq = new Request_ServerDateTime();
        }

        public virtual BaseDTO getDTO()
        {
            return sdtReq;
        }

        public void Process(BaseDTO dto)
        {
            // A Response_ServerDateTime2 is not a Response_ServerDateTime, since both sit on
            // separate branches under ServerDateTime. A "12.1" reply therefore fails this cast and
            // throws.
            Response_ServerDateTime sdtResp = dto as Response_ServerDateTime;
            if (sdtResp == null)
                throw new ArgumentException("Неверный аргумент");
            Answer = sdtResp.Answer;
        }
    }

    /// <summary>
    /// Overrides only the type string and keeps the parent's ExtensionData.
    /// </summary>
    public abstract class ServerDateTime2 : ServerDateTime
    {
        public override string RequestType
        {
            get
            {
                return "12.1";
            }
        }
    }

    /// <summary>
    /// Запрос на получение серверного времени
    /// </summary>
    public class Request_ServerDateTime2 : ServerDateTime2
    {
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Ответ на запрос получения серверного времени
    /// </summary>
    public class Response_ServerDateTime2 : ServerDateTime2
    {
        /// <summary>
        /// Not signed, as in the "12.0" response.
        /// </summary>
        public DateTime Answer { get; set; }

        public Response_ServerDateTime2()
        {
        }

        public Response_ServerDateTime2(DateTime sdt)
        {
            Answer = sdt;
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    public class ServerDateTime2Mapper : ITypeDTOMapper
    {
        private Request_ServerDateTime2 sdtReq;
        public DateTime Answer { get; set; }

        public ServerDateTime2Mapper()
        {
            sdtReq = new Request_ServerDateTime2();
        }

        public virtual BaseDTO getDTO()
        {
            return sdtReq;
        }

        public void Process(BaseDTO dto)
        {
            // Only the "12.1" response is accepted here. A plain Response_ServerDateTime yields
            // null and throws.
            Response_ServerDateTime2 sdtResp = dto as Response_ServerDateTime2;
            if (sdtResp == null)
                throw new ArgumentException("Неверный аргумент");
            Answer = sdtResp.Answer;
        }
    }
}
