/*
 * Exposes a read-only flag telling whether an object passes integrity checks.
 */
namespace DataTransferObjects
{
    public interface IValidateIntegrity
    {
        bool IsValid { get; }
    }
}
