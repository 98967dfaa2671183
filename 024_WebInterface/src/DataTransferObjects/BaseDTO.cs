/*
 * Builds the signed message layer shared by every DTO. BaseDTO.MakeSign walks the public fields
 * and properties marked with SignedMemberAttribute and hashes each value. It concatenates those
 * hashes after a hash of the caller's key, then hashes the whole string again. GetKnownTypes lets
 * the data contract serializer accept any BaseDTO subclass defined in this assembly. Request and
 * Response are message contracts that pair a header with one BaseDTO body. Their headers carry
 * terminal, salt and sign data and decide validity on their own.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Helpers.Crypto;
using System.Reflection;
using System.ServiceModel;

namespace DataTransferObjects
{
    /// <summary>
    /// Базовый класс любого ДТО контракта. Содержит выбор библиотеки хранимых классов, общую подпись.
    /// </summary>
    // Пример подписи:
    //MD5(данные)
    //   _
    //  / \
    // / / \
    // | | MD5("какоето")+MD5("значение")+MD5("свойства и др значения")
    // \ \ /
    // \_/
    [KnownType("GetKnownTypes")]
    public abstract class BaseDTO : ISelfSigned, IValidateIntegrity, IRequest
    {
        /// <summary>
        /// Holds the signature read and written through Sign; MakeSign computes a value but does
        /// not store it here.
        /// </summary>
        protected String sign; // все включает в себя
        /// <summary>
        /// Cached on the first GetKnownTypes call and reused for the life of the process.
        /// </summary>
        private static Type[] knownTypes;

        // Все типы ДТО находятся в этой сборке
        private static Type[] GetKnownTypes()
        {
            // Scans every type in this assembly once. It keeps each class that has BaseDTO
            // somewhere up its inheritance chain, abstract intermediates such as Pinq included.
            if (knownTypes == null)
            {
                Assembly thisassembly = Assembly.GetExecutingAssembly();
                Type basedType = typeof(BaseDTO);
                List<Type> typelist = new List<Type>();
                foreach (Type t in thisassembly.GetTypes())
                {
                    if (t.IsClass)
                    {
                        if (IsDev(t, basedType))
                        {
                            typelist.Add(t);
                        }
                    }
                }
                knownTypes = typelist.ToArray();
            }
            return knownTypes;
        }

        /// <summary>
        /// Recurses up BaseType until it meets BaseDTO (true) or reaches Object (false). For
        /// example, Request_Ping21 goes to Request_Ping, then Pinq, then BaseDTO, so it returns
        /// true.
        /// </summary>
        private static bool IsDev(Type t, Type based)
        {
            if (t.BaseType == based)
                return true;
            if (t.BaseType == typeof(Object))
                return false;
            return IsDev(t.BaseType, based);
        }

        public virtual String Sign { get{ return sign;} set{sign = value;}}

        /// <summary>
        /// Builds dataSign as Hash(hash) followed by Hash(value) for each signed member with a
        /// value, then returns Hash(dataSign). For example, with key k and one signed value 42 the
        /// result is Hash(Hash(k) + Hash("42")). The concatenation order is the order GetFields and
        /// GetProperties return, fields first.
        /// </summary>
        public String MakeSign(String hash)
        {
            // A null key is refused outright instead of being hashed.
            if (hash == null)
                throw new ArgumentNullException();
            // Расчет "Стержневого Хэша"
            String dataSign = MD5HashHelper.GetMD5Hash(hash);

            // Обход полей и свойств через отражение
            Type t = GetType();
            // Only public members are returned, so the protected sign field and non-public data
            // never take part in the signature.
            PropertyInfo[] props = t.GetProperties();
            FieldInfo[] fi = t.GetFields();
            // Обработка полей
            foreach (FieldInfo f in fi)
            {
                object[] attrs = f.GetCustomAttributes(true);
                foreach (object attr in attrs)
                {
                    // The exact attribute type is compared. The break after a match means each
                    // member is hashed at most once, however many attributes it carries.
                    if (attr.GetType() == typeof(SignedMemberAttribute))
                    {
                        // Значения не обязательны в ДТО
                        if (f.GetValue(this) == null)
                            break;
                        // If converting the value to text throws, the field silently adds nothing
                        // to the signature.
                        try
                        {
                            String s = f.GetValue(this).ToString();
                            dataSign += MD5HashHelper.GetMD5Hash(s);
                        }
                        catch
                        {
                        }
                        break;
                    }
                }
            }

            // Обработка свойств
            foreach (PropertyInfo pi in props)
            {
                object[] attrs = pi.GetCustomAttributes(true);
                foreach (object attr in attrs)
                {
                    if (attr.GetType() == typeof(SignedMemberAttribute))
                    {
                        // Значения не обязательны в ДТО, если есть только одно и null, то массива не существует
                        if (pi.PropertyType.IsArray)
                        {
                            // Arrays are hashed element by element. A null array adds
                            // Hash("null"), so an absent array still changes the signature. A null
                            // scalar, by contrast, is skipped.
                            try
                            {
                                System.Collections.IEnumerable tmpArray = (System.Collections.IEnumerable)pi.GetValue(this, null);
                                if (tmpArray != null)
                                {
                                    // Each element is hashed separately. For example, {3, 7}
                                    // appends Hash("3") + Hash("7") rather than one hash of the
                                    // whole array.
                                    foreach (object value in tmpArray)
                                    {
                                        String s = String.Empty;
                                        if (value.GetType() == typeof(decimal))
                                        {
                                            s = s.Replace(".", ",");
                                        }
                                        else
                                        {
                                            s = value.ToString();
                                        }
                                        dataSign += MD5HashHelper.GetMD5Hash(s);
                                    }
                                }
                                else 
                                {
                                    dataSign += MD5HashHelper.GetMD5Hash("null");
                                }
                            }
                            catch
                            {
                                String s = pi.GetValue(this, null).ToString();
                                dataSign += MD5HashHelper.GetMD5Hash(s);
                            }
                            break;
                        }

                        // A null non-array value is skipped, so optional members such as unset
                        // strings leave the signature unchanged.
                        if (pi.GetValue(this, null) == null)
                            break;
                        {
                            String s = pi.GetValue(this, null).ToString();
                            // The decimal point is rewritten to a comma so the hashed text uses
                            // one separator. For example, "12.50" becomes "12,50".
                            if (pi.PropertyType == typeof(decimal))
                            {
                                s = s.Replace(".", ",");
                            }
                            dataSign += MD5HashHelper.GetMD5Hash(s);
                            break;
                        }
                    }
                }
            }
            // The final hash collapses the concatenated per-member hashes into one value of fixed
            // form.
            dataSign = MD5HashHelper.GetMD5Hash(dataSign);
            return dataSign;
        }

        /// <summary>
        /// Each DTO decides for itself which members are required.
        /// </summary>
        public abstract bool IsValid { get; }

        /// <summary>
        /// Declared signed here. Each subclass fixes a constant per message type.
        /// </summary>
        [SignedMember]
        public abstract string RequestType { get; }

        [SignedMember]
        public abstract string ExtensionData { get; }
    }

    /// <summary>
    /// Класс, обертывающий запросы
    /// </summary>
    [MessageContract]
    public class Request
    {
        private RequestHeader header;
        private BaseDTO request;

        public Request()
        { 
        }

        public Request(RequestHeader head) 
        {
            Header = head;
        }

        /// <summary>
        /// Fills both body members in one step. The parameterless constructor leaves both null for
        /// the serializer to populate.
        /// </summary>
        public Request(RequestHeader head, BaseDTO req) 
        {
            Header = head;
            SubRequest = req;
        }

        [MessageBodyMember]
        public RequestHeader Header { get { return header; } set { header = value; } }

        [MessageBodyMember]
        public BaseDTO SubRequest { get { return request; } set { request = value; } }

        /// <summary>
        /// Replaces any sub-request already set; the wrapper holds only one BaseDTO.
        /// </summary>
        public void AddSubRequest(BaseDTO subReq)
        {
            SubRequest = subReq;
        }

        public bool RequestIsEmpty
        {
            get
            {
                // True only when no sub-request is attached. The header plays no part.
                if (SubRequest != null)
                {
                    return false;
                }
                else
                    return true;
            }
        }
    }

    public class RequestHeader : IValidateIntegrity
    {
        protected Int64 terminal_id;
        protected String person;
        protected String sign;
        protected String salt;
        protected String software;

        public RequestHeader()
        { 
        }

        public RequestHeader(Int64 terminal, String pers, String sig, String slt, String soft)
        {
            Terminal_id = terminal;
            Person = pers;
            Sign = sig;
            Salt = slt;
            Software = soft;
        }

        public virtual Int64 Terminal_id { get { return terminal_id; } set { terminal_id = value; } }

        public virtual String Person { get { return person; } set { person = value; } }

        public virtual String Sign { get { return sign; } set { sign = value; } }

        public virtual String Salt { get { return salt; } set { salt = value; } }

        public virtual String Software { get { return software; } set { software = value; } }


        public virtual bool IsValid
        {
            get
            {
                // Requires a nonzero terminal and all four strings to be non-null. Empty strings
                // still pass, unlike ResponseHeader, which rejects them.
                if (Terminal_id == 0 || Person == null || Sign == null || Salt == null || Software == null)
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// Класс, обертывающий ответы
    /// </summary>
    [MessageContract]
    public class Response
    {
        private BaseDTO response;
        private ResponseHeader header;

        public Response()
        { 
        }

        public Response(ResponseHeader head)
        {
            Header = head;
        }

        public Response(ResponseHeader head, BaseDTO resp)
        {
            Header = head;
            SubResponse = resp;
        }

        [MessageBodyMember]
        public ResponseHeader Header { get { return header; } set { header = value; } }

        [MessageBodyMember]
        public BaseDTO SubResponse {get{ return response;} set{ response = value;}}
    }

    public class ResponseHeader : IValidateIntegrity
    {
        protected Int32 result_code;
        protected decimal balance;
        protected decimal overdraft;
        protected String salt;
        protected String sign;

        public virtual int ResultCode { get { return result_code; } set { result_code = value; } }

        public virtual decimal Balance { get { return balance; } set { balance = value; } }

        public virtual decimal Overdraft { get { return overdraft; } set { overdraft = value; } }

        public virtual String Salt { get { return salt; } set { salt = value; } }

        public virtual String Sign { get { return sign; } set { sign = value; } }

        public ResponseHeader()
        { 
        }

        public ResponseHeader(int res, decimal bal, decimal over, String slt, String sgn)
        {
            ResultCode = res;
            Balance = bal;
            Overdraft = over;
            Salt = slt;
            Sign = sgn;
        }

        public virtual bool IsValid
        {
            get
            {
                // Only Salt and Sign are checked. Any result code, balance or overdraft is
                // accepted, zero and negative included.
                if (String.IsNullOrEmpty(Salt) || String.IsNullOrEmpty(Sign))
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// Атрибут, определющий, отвечает ли поле объекта ДТО за подписание
    /// Применим только к полям и свойствам
    /// Только к полям/свойствам, которые не NULL
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class SignedMemberAttribute:Attribute{}
}
