/*
 * Receipt layouts Regular, Short and Law, valued 0 to 2 by declaration order.
 */
namespace Core.Checks.Settings {
    public enum ReceiptType {
        Regular,
        Short,
        Law
    }
}
