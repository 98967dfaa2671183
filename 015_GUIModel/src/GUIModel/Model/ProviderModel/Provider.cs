using System.Collections.Generic;
using GUIModel.FieldValidators;
using GUIModel.Model.ProviderModel.Fields;
using GUIModel.Model.ProviderModel.Validation;

namespace GUIModel.Model.ProviderModel
{
    public class Provider
    {
        /// <summary>
        /// Идентификатор группового профиля
        /// </summary>
        public string ProviderId { get; set; }

        /// <summary>
        /// Поля 
        /// </summary>
        public IList<IField> Fields { get; set; }

        /// <summary>
        /// Доступность провайдера
        /// </summary>
        public bool IsEnabled { get; set; }

        // Минимальная сумма
        public decimal MinSum { get; set; }

        // Максимальная сумма
        public decimal MaxSum { get; set; }

        /// <summary>
        /// Примечания и ограничения
        /// </summary>
        public IList<ProviderNote> Notes { get; set; }

        /// <summary>
        /// Дополнительная информация
        /// </summary>
        public Dictionary<string, string> Injections { get; set; }

        /// <summary>
        /// Сообщение, при работе с данным провайдером, если он недоступен
        /// Если объект не равен null, то платежи невозможны
        /// </summary>
        public DeadProvider DeadProvider { get; set; }

        /// <summary>
        /// Контакты
        /// </summary>
        public Requisites Requisites { get; set; }

        /// <summary>
        /// Валидация
        /// </summary>
        public Validation.Validation Validation { get; set; }

        /// <summary>
        /// Регионы
        /// </summary>
        public int[] Regions { get; set; }

        /// <summary>
        /// Модель необходимо как-то сохранять для автофилла. Необходимо сохранять или номер телефона или лицевой счёт
        /// </summary>
        public bool IsAutoFill { get; set; }

        /// <summary>
        /// Картинка с заполняемым 
        /// </summary>
        public string InstructionImage { get; set; }

        /// <summary>
        /// A source that sets nothing gets an enabled provider with sums from 2 to 14990.
        /// Validation, Fields and Notes stay null.
        /// </summary>
        public Provider()
        {
            IsEnabled = true;
            // По умолчанию
            MinSum = 2;
            MaxSum = 14990;
        }
    }
}
