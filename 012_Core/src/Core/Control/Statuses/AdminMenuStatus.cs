/*
 * Admin menu status kinds, three severities plus Invisible, valued from zero.
 */
namespace Core.Control.Statuses {
    public enum AdminMenuStatusType {
        Info,
        Error,
        FatalError,
        Invisible
    }
}
