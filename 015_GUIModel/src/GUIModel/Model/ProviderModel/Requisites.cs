/*
 * Contact data of a provider: legal name and phone, both plain strings.
 */
namespace GUIModel.Model.ProviderModel
{
    /// <summary>
    /// Контакты
    /// </summary>
    public class Requisites
    {
        public string LegalName { get; set; }

        public string Phone { get; set; }
    }
}
