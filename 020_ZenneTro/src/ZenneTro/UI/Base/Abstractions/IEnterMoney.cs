/*
 * Single-method contract that receives one integer value through HandleCall.
 */
namespace ZenneTro.UI.Base.Abstractions
{
	interface IEnterMoney
	{
		void HandleCall(int value);
	}
}
