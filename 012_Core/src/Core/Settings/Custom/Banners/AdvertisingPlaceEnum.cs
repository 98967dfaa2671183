/*
 * Banner places 1 to 12, each member equal to its place number; PlaceUnknown is 100, outside that
 * range.
 */
namespace Core.Settings.Custom.Banners {
    public enum AdvertisingPlaceEnum {
        Place1 = 1,
        Place2 = 2,
        Place3 = 3,
        Place4 = 4,
        Place5 = 5,
        Place6 = 6,
        Place7 = 7,
        Place8 = 8,
        Place9 = 9,
        Place10 = 10,
        Place11 = 11,
        Place12 = 12,
        PlaceUnknown = 100
    }
}
