/*
 * Fiscal server modes, with None as the zero default.
 */
namespace Core.Settings.Common.Fiscal {
    public enum FiscalServerMode {
        None,
        Hard,
        Agile,
        FiscalSupport,
        FiscalFarm
    }
}
