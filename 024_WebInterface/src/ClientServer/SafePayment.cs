using System;

namespace ClientServer
{
    /// <summary>
    /// Serializable with public fields, so the field names are part of the serialized form and
    /// renaming them breaks data already stored or sent.
    /// </summary>
    [Serializable]
    public class SafePayment
    {
        /// <summary>
        /// Номер транзакции
        /// </summary>
        public long Transaction_number;

        /// <summary>
        /// Идентификатор услуги
        /// </summary>
        public string Service_id;

        /// <summary>
        /// Лицевой счет
        /// </summary>
        public string Account_number;

        /// <summary>
        /// Сумма платежа (от)
        /// </summary>
        public decimal Amount_from;

        /// <summary>
        /// Сумма платежа (до)
        /// </summary>
        public decimal Amount_to;

        /// <summary>
        /// Номер чека
        /// </summary>
        public long Receipt_number;

        /// <summary>
        /// Время и дата совершения платежа
        /// </summary>
        public DateTime Receipt_datetime;

        /// <summary>
        /// Номер терминального ID
        /// </summary>
        public long Terminal_Id;

        /// <summary>
        /// ЦП
        /// </summary>
        public string sign;

        /// <summary>
        /// Кем произведена активация
        /// </summary>
        public string _Person;

        /// <summary>
        /// Тип
        /// </summary>
        public string _type;

        /// <summary>
        /// Коментарий
        /// </summary>
        public string _comment;

        /// <summary>
        /// Arguments map one to one onto the fields in declaration order. No value is checked, so
        /// nulls and an Amount_from above Amount_to pass through unchanged.
        /// </summary>
        public SafePayment(long tn, string s_id, string ac_num, decimal am_from, decimal am_to, long r_num, DateTime r_date, long terminal_id, string _sign, string person, string type, string comment)
        {
            this.Transaction_number = tn;
            this.Service_id = s_id;
            this.Account_number = ac_num;
            this.Amount_from = am_from;
            this.Amount_to = am_to;
            this.Receipt_number = r_num;
            this.Receipt_datetime = r_date;
            this.Terminal_Id = terminal_id;
            this.sign = _sign;
            this._Person = person;
            this._type = type;
            this._comment = comment;
        }
    }
}
