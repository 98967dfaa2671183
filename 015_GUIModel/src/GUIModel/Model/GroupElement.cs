namespace GUIModel.Model
{
    /// <summary>
    /// Класс, описывающий элемент меню, отображающийся как каталог
    /// </summary>
    public class GroupElement : GUIElement
    {
        public string GroupCode { get; set; }

        // Является ли группа главной для провайдера (все провайдеры нахо
        public bool IsProviderWrapper { get; set; }

        /// <summary>
        /// The group code serves as the id, sharing one lookup space with provider ids.
        /// </summary>
        public override string GetId()
        {
            return GroupCode;
        }
    }
}
