/*
 * Marks a list as a white list (zero) or a black list.
 */
namespace Core.Settings.Common.Lists {
    public enum ListType {
        WhiteList,
        BlackList
    }
}
