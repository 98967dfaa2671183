/*
 * Defines the ping exchange, in which a terminal reports its state and receives a list of task
 * codes back. Pinq fixes type "2.0". Request_Ping carries the signed state data, and the "2.1" and
 * "2.2" subclasses reuse it while overriding only the type string; "2.1" also adds coin counters.
 * The two mappers fill a request at construction, return it from getDTO, and take Tasks from the
 * matching response in Process. Ping22RequestMapper fills only States and TerminalID, so the other
 * signed values stay at their defaults.
 */
using System;
using System.Security.Cryptography;

namespace DataTransferObjects
{
    /// <summary>
    /// Подпись таким способом реализуется для всех запросов клиента
    /// </summary>
    public abstract class Pinq : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "2.0";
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
    /// Запрос Ping включает в себя полную информацию о состояниях терминала
    /// </summary>
    public class Request_Ping : Pinq
    {
        [SignedMember]
        public Int64 TerminalID { get; set; }
        /// <summary>
        /// States is an array, so MakeSign hashes each element separately. For example, {3, 7}
        /// appends Hash("3") + Hash("7"). A null array adds Hash("null") instead of being skipped.
        /// </summary>
        [SignedMember]
        public Int64[] States { get; set; }
        [SignedMember]
        public Int32 MoneyCount { get; set; }
        [SignedMember]
        public Int32 MoneySumm { get; set; }
        /// <summary>
        /// A decimal, so its text has '.' replaced by ',' before hashing. For example, 12.5 is
        /// hashed as "12,5".
        /// </summary>
        [SignedMember]
        public decimal SimBalance { get; set; }
        [SignedMember]
        public Int64 SignalLevel { get; set; }
        /// <summary>
        /// Null strings are skipped by MakeSign, so leaving Interface or Profile unset removes them
        /// from the signature entirely.
        /// </summary>
        [SignedMember]
        public string Interface { get; set; }
        [SignedMember]
        public string Profile { get; set; }

        public Request_Ping()
        { 
        }

        public override bool IsValid
        {
            get
            {
                // Only States is required. A zero TerminalID or null strings still give a valid
                // ping.
                if (States == null)
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// Ответ Ping включает в себя все сервисные задачи для терминала и маркеры состояния предыдущих запросов
    /// (обратная связь типа "Запрос-Ответ")
    /// </summary>
    public class Response_Ping : Pinq
    {
        /// <summary>
        /// Hashed element by element like States. A null Tasks adds Hash("null").
        /// </summary>
        [SignedMember]
        public Int64[] Tasks { get; set; }

        public Response_Ping()
        { 
        }

        public override bool IsValid
        {
            get
            {
                // Always valid, including when Tasks is null.
                return true;
            }
        }
    }

    /// <summary>
    /// Запрос Ping включает в себя полную информацию о состояниях терминала
    /// </summary>
    public class Request_Ping21 : Request_Ping
    {
        /// <summary>
        /// These two signed counters make a "2.1" signature differ from a "2.0" one, even for the
        /// same base data.
        /// </summary>
        [SignedMember]
        public Int32 CoinCount { get; set; }
        [SignedMember]
        public Int32 CoinSumm { get; set; }

        public Request_Ping21()
        { 
        }

        public override string RequestType
        {
            get
            {
                return "2.1";
            }
        }
    }

    /// <summary>
    /// Ответ Ping включает в себя все сервисные задачи для терминала и маркеры состояния предыдущих запросов
    /// (обратная связь типа "Запрос-Ответ")
    /// </summary>
    public class Response_Ping21 : Response_Ping
    {
        public Response_Ping21()
        { 
        }

        public override string RequestType
        {
            get
            {
                return "2.1";
            }
        }
    }

    /// <summary>
    /// Запрос Ping22, облегченный
    /// </summary>
    public class Request_Ping22 : Request_Ping
    {
        /// <summary>
        /// Adds no members; only the reported type string differs from Request_Ping.
        /// </summary>
        public Request_Ping22()
        { 
        }

        public override string RequestType
        {
            get
            {
                return "2.2";
            }
        }
    }

    /// <summary>
    /// Ответ Ping22
    /// </summary>
    public class Response_Ping22 : Response_Ping
    {
        public Response_Ping22()
        { 
        }

        public override string RequestType
        {
            get
            {
                return "2.2";
            }
        }
    }

    /// <summary>
    /// Класс маппинга транспортных данных Ping21
    /// </summary>
    public class Ping21RequestMapper : ITypeDTOMapper
    {
        /// <summary>
        /// Stays null until Process accepts a Response_Ping21.
        /// </summary>
        private Int64[] tasks;
        public virtual Int64[] Tasks { get { return tasks; } }

        /// <summary>
        /// Created at field initialisation, before the constructor body, so the constructor can
        /// assign its properties directly.
        /// </summary>
        private Request_Ping21 ping = new Request_Ping21();

        public Ping21RequestMapper(Int64[] states, Int32 moneyCount, Int32 moneySumm, decimal simBalance, Int64 signalLevel, string interfaceV, string profile, Int64 terminal_id, Int32 coinCount, Int32 coinSumm)
        {
            // Stores the caller's array reference, so later changes to that array also show in the
            // request.
            ping.States = states;
            ping.MoneyCount = moneyCount;
            ping.MoneySumm = moneySumm;
            ping.SimBalance = simBalance;
            ping.SignalLevel = signalLevel;
            ping.Interface = interfaceV;
            ping.Profile = profile;
            ping.TerminalID = terminal_id;
            ping.CoinCount = coinCount;
            ping.CoinSumm = coinSumm;
        }

        public virtual BaseDTO getDTO()
        {
            return ping;
        }

        public void Process(BaseDTO dto)
        {
            // A plain Response_Ping or a Response_Ping22 fails this cast and throws; only the
            // "2.1" response is accepted.
            Response_Ping21 pong = dto as Response_Ping21;
            if (pong == null)
                throw new ArgumentException("Неверный аргумент");
            tasks = pong.Tasks;
        }
    }

    /// <summary>
    /// Класс маппинга транспортных данных Ping22
    /// </summary>
    public class Ping22RequestMapper : ITypeDTOMapper
    {
        private Int64[] tasks;
        public virtual Int64[] Tasks { get { return tasks; } }

        private Request_Ping22 ping = new Request_Ping22();

        public Ping22RequestMapper(Int64[] states, Int64 terminal_id)
        {
            // Only these two are set. MoneyCount, MoneySumm, SimBalance and SignalLevel stay 0 and
            // are hashed as "0". Interface and Profile stay null and are skipped.
            ping.States = states;
            ping.TerminalID = terminal_id;
        }

        public virtual BaseDTO getDTO()
        {
            return ping;
        }

        public void Process(BaseDTO dto)
        {
            // Response_Ping21 is a sibling type, not a Response_Ping22, so a "2.1" reply throws
            // here.
            Response_Ping22 pong = dto as Response_Ping22;
            if (pong == null)
                throw new ArgumentException("Неверный аргумент");
            tasks = pong.Tasks;
        }
    }
}
