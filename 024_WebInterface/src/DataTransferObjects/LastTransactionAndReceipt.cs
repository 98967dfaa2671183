/*
 * Defines versions "7.0", "7.1" and "7.2" of a query for the last transaction and receipt numbers,
 * built as an inheritance chain. Each request version adds signed members, and its IsValid also
 * requires the parent's IsValid, so the rules pile up down the chain. The responses follow the
 * same chain. "7.1" adds a signed ResultOfCheck flag, and "7.2" changes only its type string. No
 * mapper is defined here, so callers build and read these DTOs directly.
 */
using System;
using System.Security.Cryptography;

namespace DataTransferObjects
{
    public abstract class LastTransactionAndReceipt : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "7.0";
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

    public class Request_LastTransactionAndReceipt : LastTransactionAndReceipt
    {
        [SignedMember]
        public Int64 Terminal_ID { get; set; }

        public Request_LastTransactionAndReceipt()
        {
        }

        public Request_LastTransactionAndReceipt(Int64 terminal_id)
        {
            Terminal_ID = terminal_id;
        }

        public override bool IsValid
        {
            get
            {
                // A zero terminal ID is the only rejected value at this level.
                if (Terminal_ID == 0)
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_LastTransactionAndReceipt : LastTransactionAndReceipt
    {
        /// <summary>
        /// Both counters are signed and hashed as their decimal text. For example, 15 is hashed as
        /// "15", and zero is hashed too, since longs are never null.
        /// </summary>
        [SignedMember]
        public Int64 LastTransaction { get; set; }
        [SignedMember]
        public Int64 LastReceipt { get; set; }

        public Response_LastTransactionAndReceipt()
        { 
        }

        public Response_LastTransactionAndReceipt(Int64 transaction, Int64 receipt)
        {
            LastTransaction = transaction;
            LastReceipt = receipt;
        }

        public override bool IsValid
        {
            get
            {
                // Always valid, whatever the counter values.
                return true;
            }
        }
    }

    public class Request_LastTransactionAndReceipt_71 : Request_LastTransactionAndReceipt
    {
        [SignedMember]
        public String Salt { get; set; }
        [SignedMember]
        public String SignForCheck { get; set; }
        [SignedMember]
        public String LoginPerson { get; set; }

        public Request_LastTransactionAndReceipt_71()
        {
        }

        /// <summary>
        /// The terminal ID goes through the "7.0" constructor, so the base rule on Terminal_ID
        /// still applies.
        /// </summary>
        public Request_LastTransactionAndReceipt_71(Int64 terminal_id, String salt, String sgn, String login)
            : base(terminal_id)
        {
            Salt = salt;
            SignForCheck = sgn;
            LoginPerson = login;
        }

        /// <summary>
        /// Overrides the inherited "7.0", so the same class hierarchy can describe the newer
        /// message.
        /// </summary>
        public override string RequestType
        {
            get
            {
                return "7.1";
            }
        }

        public override bool IsValid
        {
            get
            {
                // All three strings must be non-empty and Terminal_ID nonzero. For example,
                // terminal 5 with an empty Salt returns false.
                if (!String.IsNullOrEmpty(Salt) && !String.IsNullOrEmpty(SignForCheck) && !String.IsNullOrEmpty(LoginPerson) && base.IsValid)
                    return true;
                return false;
            }
        }
    }

    public class Response_LastTransactionAndReceipt_71 : Response_LastTransactionAndReceipt
    {
        [SignedMember]
        public Boolean ResultOfCheck { get; set; }

        public Response_LastTransactionAndReceipt_71()
        { 
        }

        /// <summary>
        /// Passes the counters to the "7.0" constructor and adds only the check result.
        /// </summary>
        public Response_LastTransactionAndReceipt_71(Int64 transaction, Int64 receipt, Boolean result)
            : base(transaction, receipt)
        {
            ResultOfCheck = result;
        }

        public override string RequestType
        {
            get
            {
                return "7.1";
            }
        }
    }

    public class Request_LastTransactionAndReceipt_72 : Request_LastTransactionAndReceipt_71
    {
        /// <summary>
        /// Уникальный номер транзакции на терминале - для целей предотвращения получения информации
        /// для не той транзакции
        /// </summary>
        [SignedMember]
        public String UniqueKey { get; set; }

        public Request_LastTransactionAndReceipt_72()
        { 
        }

        public Request_LastTransactionAndReceipt_72(Int64 terminal_id, String salt, String sgn, String login, String key)
            : base(terminal_id, salt, sgn, login)
        {
            // Stored as given; an empty key is caught only by IsValid.
            UniqueKey = key;
        }

        public override string RequestType
        {
            get
            {
                return "7.2";
            }
        }

        public override bool IsValid
        {
            get
            {
                // Through the chain this needs a nonzero Terminal_ID, plus non-empty Salt,
                // SignForCheck, LoginPerson and UniqueKey.
                if (base.IsValid && !String.IsNullOrEmpty(UniqueKey))
                    return true;
                return false;
            }
        }
    }

    public class Response_LastTransactionAndReceipt_72 : Response_LastTransactionAndReceipt_71
    {
        /// <summary>
        /// Adds no members. It differs from the "7.1" response only in the type string it reports.
        /// </summary>
        public Response_LastTransactionAndReceipt_72()
        {
        }

        public Response_LastTransactionAndReceipt_72(Int64 transaction, Int64 receipt, Boolean result)
            : base(transaction, receipt, result)
        {
        }

        public override string RequestType
        {
            get
            {
                return "7.2";
            }
        }
    }
}
