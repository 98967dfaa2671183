/*
 * Pairs a provider element with a requisites string.
 */
namespace GUIModel.Model
{
    public class PaymentTemplate
    {
        public ProviderElement Provider { get; set; }
        public string Requisites { get; set; }
    }
}
