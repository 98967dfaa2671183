namespace hardware.Common.Cashregisters
{
    /// <summary>
    /// Информация о платеже
    /// </summary>
    public class CalculationSubject
    {
        /// <summary>
        /// Название предмета
        /// </summary>
        public string SubjectName { get; set; }

        /// <summary>
        /// Телефон провайдера
        /// </summary>
        public string ProviderPhone { get; set; }

        /// <summary>
        /// Сумма платежа (руб.)
        /// </summary>
        public double Sum { get; set; }

        /// <summary>
        /// код с признаком агента
        /// </summary>
        public byte Agent { get; set; }

        /// <summary>
        /// код с признаком способа расчета
        /// 129 = приход от оператора, возврат платежа
        /// 128 = терминал
        /// </summary>
        public byte Tax { get; set; }
    }
}
