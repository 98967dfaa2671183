/*
 * Defines the "1.1" payment batch exchange. The request carries a list of SafePayment items, and
 * the response a list of Int64 values. Neither list is marked SignedMember, so MakeSign covers
 * only the inherited type and extension members. ProcessPaymentMapper appends the given payments
 * to its request's list at construction and returns the request from getDTO. Process then takes
 * the answer list from a Response_ProcessPayment.
 */
using System;
using System.Collections.Generic;
using ClientServer;
using System.Security.Cryptography;

namespace DataTransferObjects
{
    /// <summary>
    /// Подпись таким способом реализуется для всех запросов клиента
    /// </summary>
    public abstract class ProcessPayment : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "1.1";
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

    public class Request_ProcessPayment : ProcessPayment
    {
        public List<SafePayment> Payments { get; set; }

        public Request_ProcessPayment()
        {
            // Starts with an empty list so the mapper can append without a null check.
            Payments = new List<SafePayment>();
        }

        public override bool IsValid
        {
            get
            {
                // A null list or an empty list is invalid; at least one payment is needed.
                if (Payments == null)
                {
                    return false;
                }
                if(Payments.Count == 0)
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_ProcessPayment : ProcessPayment
    {
        public List<Int64> Answer { get; set; }

        public Response_ProcessPayment()
        {
            // Starts empty, so a freshly built response is valid even with no answers.
            Answer = new List<long>();
        }

        public override bool IsValid
        {
            get
            {
                if (Answer == null)
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class ProcessPaymentMapper : ITypeDTOMapper
    {
        /// <summary>
        /// Null until Process runs; it then refers to the response's own list, not a copy.
        /// </summary>
        private List<Int64> results;
        public List<Int64> Answer
        {
            get
            {
                return results;
            }
        }
        Request_ProcessPayment request = new Request_ProcessPayment();

        public ProcessPaymentMapper(IEnumerable<SafePayment> collection)
        {
            // List.AddRange throws on a null collection. An empty collection leaves the request
            // invalid.
            request.Payments.AddRange(collection);
        }

        public virtual BaseDTO getDTO()
        {
            return request;
        }

        public void Process(BaseDTO dto)
        {
            Response_ProcessPayment ret = dto as Response_ProcessPayment;
            // Throws for null and for any other DTO type.
            if (ret == null)
                throw new ArgumentException("Неверный аргумент");
            results = ret.Answer;
        }
    }
}
