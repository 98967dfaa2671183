using GUIModel.Model.ProviderModel;

namespace GUIModel.Model
{
    /// <summary>
    /// Класс, описывающий элемент меню, отображающийся как провайдер
    /// </summary>
    public class ProviderElement : GUIElement
    {
        public Provider Provider { get; set; }

        /// <summary>
        /// Throws if Provider is not set, since the id comes from it.
        /// </summary>
        public override string GetId()
        {
            return Provider.ProviderId;
        }
    }
}
