/*
 * Maps to and from BaseDTO: getDTO produces one, Process consumes one.
 */
namespace DataTransferObjects
{
    public interface ITypeDTOMapper
    {
        BaseDTO getDTO();
        void Process(BaseDTO dto);
    }
}
