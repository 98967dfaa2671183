/*
 * Endpoint kinds are stored as a byte, and Open, with value 0, is the only one.
 */
namespace WebInterface
{
	public enum EndPointsType : byte {
		 Open = 0
	}
}
