using KitPos.Enums;

namespace KitPos.Helpers
{
    /// <summary>
    /// Описание ответа от безналичного ридера
    /// </summary>
    public class CashlessAnswer
    {
        /// <summary>
        /// Возвращает или задает тип ответа
        /// </summary>
        public AnswerType Type { get; private set; }

        /// <summary>
        /// Возвращает или задает сетевой код ответа
        /// </summary>
        public byte Number { get; private set; }

        /// <summary>
        /// Возвращает или задает данные ответа
        /// </summary>
        public byte[] Data { get; private set; }

        /// <summary>
        /// Создание экземпляра ответа от безналичного ридера
        /// </summary>
        /// <param name="type">Тип ответа</param>
        /// <param name="number">Сетевой код ответа</param>
        /// <param name="data">Данные ответа</param>
        public CashlessAnswer(AnswerType type, byte number, byte[] data)
        {
            // Type is stored without checking it against the named members, so it can hold any
            // byte value.
            Type = type;
            Number = number;
            // The array is kept by reference, so later changes to it show through Data.
            Data = data;
        }
    }
}
