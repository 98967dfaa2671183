/*
 * Defines two encashment report exchanges: "8.0" for banknote encashments and "8.5" for coin
 * encashments. Each request carries a list of encashment records from the Encashments namespace.
 * Each response maps DateTime keys to Boolean values. The list is a List and not an array, so
 * MakeSign hashes it through its non-array path, using the list's ToString, instead of entry by
 * entry. Each mapper wraps its request at construction and returns it from getDTO. Process copies
 * the answer dictionary from the matching response type and throws for any other.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Encashments;

namespace DataTransferObjects
{
    public abstract class Incassations : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "8.0";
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
    /// Запросы инкассации
    /// </summary>
    public class Request_Incassations : Incassations
    {
        // Данные в этом запросе не подписываются
        [SignedMember]
        public List<Encashment> Encashment { get; set; }

        public Request_Incassations()
        { 
        }

        /// <summary>
        /// Keeps the caller's list reference, so entries added or removed later also appear in this
        /// request.
        /// </summary>
        public Request_Incassations(List<Encashment> items)
        {
            Encashment = items;
        }

        public override bool IsValid
        {
            get
            {
                // A missing or empty list makes the request invalid; at least one record is
                // required.
                if (Encashment == null || Encashment.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// Ответы на запросы об инкассации
    /// </summary>
    public class Response_Incassations : Incassations
    {
        /// <summary>
        /// Signed through the non-array path as well, so only the dictionary's ToString result is
        /// hashed, not its keys and values.
        /// </summary>
        [SignedMember]
        public Dictionary<DateTime, Boolean> Answer { get; set; }

        public Response_Incassations()
        { 
        }

        public Response_Incassations(Dictionary<DateTime, Boolean> dct)
        {
            Answer = dct;
        }

        public override bool IsValid
        {
            get
            {
                // Only null fails; an empty dictionary is a valid answer.
                if (Answer == null)
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class IncassationsRequestMapper : ITypeDTOMapper
    {
        /// <summary>
        /// Built by the constructor and returned unchanged by every getDTO call.
        /// </summary>
        Request_Incassations Req;

        public Dictionary<DateTime, Boolean> Answer { get; set; }

        public IncassationsRequestMapper(List<Encashment> items)
        {
            Req = new Request_Incassations(items);
        }

        public virtual BaseDTO getDTO()
        {
            return Req;
        }

        public void Process(BaseDTO dto)
        {
            Response_Incassations x = dto as Response_Incassations;
            // Handles both null and a wrong reply type, including the coin response
            // Response_IncassationsCoin.
            if (x == null)
                throw new ArgumentException("Неверный аргумент");
            Answer = x.Answer;
        }
    }

    /// <summary>
    /// Mirrors Incassations for coin records; only the type string "8.5" and the record type
    /// differ.
    /// </summary>
    public abstract class IncassationsCoin : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "8.5";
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
    /// Запросы инкассации
    /// </summary>
    public class Request_IncassationsCoin : IncassationsCoin
    {
        // Данные в этом запросе не подписываются
        [SignedMember]
        public List<EncashmentCoin> Encashment { get; set; }

        public Request_IncassationsCoin()
        {
        }

        public Request_IncassationsCoin(List<EncashmentCoin> items)
        {
            Encashment = items;
        }

        public override bool IsValid
        {
            get
            {
                // As for banknotes, a null or empty coin list fails validation.
                if (Encashment == null || Encashment.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// Ответы на запросы об инкассации
    /// </summary>
    public class Response_IncassationsCoin : IncassationsCoin
    {
        [SignedMember]
        public Dictionary<DateTime, Boolean> Answer { get; set; }

        public Response_IncassationsCoin()
        {
        }

        public Response_IncassationsCoin(Dictionary<DateTime, Boolean> dct)
        {
            Answer = dct;
        }

        public override bool IsValid
        {
            get
            {
                // Only a null dictionary is invalid.
                if (Answer == null)
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class IncassationsCoinRequestMapper : ITypeDTOMapper
    {
        Request_IncassationsCoin Req;

        public Dictionary<DateTime, Boolean> Answer { get; set; }

        public IncassationsCoinRequestMapper(List<EncashmentCoin> items)
        {
            Req = new Request_IncassationsCoin(items);
        }

        public virtual BaseDTO getDTO()
        {
            return Req;
        }

        public void Process(BaseDTO dto)
        {
            Response_IncassationsCoin x = dto as Response_IncassationsCoin;
            // Response_Incassations is a different type, so a banknote reply throws here.
            if (x == null)
                throw new ArgumentException("Неверный аргумент");
            Answer = x.Answer;
        }
    }
}
