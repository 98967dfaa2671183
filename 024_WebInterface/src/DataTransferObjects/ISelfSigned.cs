/*
 * Objects that hold a signature and compute one from a given hash.
 */
namespace DataTransferObjects
{
    public interface ISelfSigned {
		string Sign { get; set; }
    	string MakeSign(string hash);
    }
}
