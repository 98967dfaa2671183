/*
 * Describes a request by its type string and extra data, both read-only.
 */
namespace DataTransferObjects
{
    public interface IRequest
    {
        string RequestType { get; }
        string ExtensionData { get; }
    }
}
