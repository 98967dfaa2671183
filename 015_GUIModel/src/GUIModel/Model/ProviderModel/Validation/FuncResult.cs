/*
 * Return value of a validation function: a pass flag plus a text description.
 */
namespace GUIModel.Model.ProviderModel.Validation
{
    public class FuncResult
    {
        public bool Result { get; set; }

        public string Description { get; set; }
    }
}
