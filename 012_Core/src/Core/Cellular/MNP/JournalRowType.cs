/*
 * Kinds of journal row, numbered from 1, so zero matches no member.
 */
namespace Core.Cellular.MNP {
    public enum JournalRowType {
        Creating = 1,
        Loading = 2,
        Return = 3
    }
}
