/*
 * Lets a settings object report whether its current values are valid.
 */
namespace Core.Settings {
    public interface IAutoValidate {
        bool IsValid { get; }
    }
}
