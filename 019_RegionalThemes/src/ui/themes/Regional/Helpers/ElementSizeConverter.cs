/*
 * Supplies fixed layout sizes to XAML bindings, picking a smaller or larger value for each named
 * element according to ScreenHelper.IsSmallScreen. The bound value is ignored and only the
 * converter parameter string selects the entry, so one converter can serve many elements. Most
 * entries are boxed integers, one is a string, and conversion works only from source to target.
 */
using ui.Shared.Helpers;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ui.Shared.Helpers;

namespace ui.themes.Regional.Helpers
{
    public class ElementSizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter skips every branch and falls through to the exception at the end.
            if (parameter != null)
            {
                // Keys are compared as exact, case-sensitive strings, so "DateLabel" matches
                // nothing. For example, "datelabel" yields 18 when IsSmallScreen is true and 24
                // otherwise.
                if (parameter.ToString() == "datelabel")
                {
                    // IsSmallScreen is read on every call, so each conversion uses its value at
                    // the moment the binding is evaluated.
                    return (ScreenHelper.IsSmallScreen) ? 18 : 24;
                }
                else if (parameter.ToString() == "timelabel")
                {
                    return (ScreenHelper.IsSmallScreen) ? 28 : 36;
                }
                else if (parameter.ToString() == "infoimage")
                {
                    return (ScreenHelper.IsSmallScreen) ? 48 : 64;
                }
                else if (parameter.ToString() == "supportlabel")
                {
                    return (ScreenHelper.IsSmallScreen) ? 24 : 30;
                }
                else if (parameter.ToString() == "supporttext")
                {
                    return (ScreenHelper.IsSmallScreen) ? 18 : 24;
                }
                else if (parameter.ToString() == "toplevelgrouptext")
                {
                    return (ScreenHelper.IsSmallScreen) ? 20 : 28;
                }
                else if (parameter.ToString() == "toplevelgrouplineheight")
                {
                    return (ScreenHelper.IsSmallScreen) ? 20 : 30;
                }
                else if (parameter.ToString() == "selectproviderlabel")
                {
                    return (ScreenHelper.IsSmallScreen) ? 32 : 42;
                }
                else if (parameter.ToString() == "numberfontsize")
                {
                    return (ScreenHelper.IsSmallScreen) ? 56 : 72;
                }
                else if (parameter.ToString() == "digitbtnfontsize")
                {
                    return (ScreenHelper.IsSmallScreen) ? 64 : 82;
                }
                else if (parameter.ToString() == "numbergridrowwidth")
                {
                    return (ScreenHelper.IsSmallScreen) ? 560 : 700;
                }
                else if (parameter.ToString() == "erasebtn")
                {
                    // Unlike the other entries, this one returns a string rather than a number:
                    // "0" on small screens and "5,0,5,0" otherwise.
                    return (ScreenHelper.IsSmallScreen) ? "0" : "5,0,5,0";
                }
                else if (parameter.ToString() == "confirmationfontsize")
                {
                    return (ScreenHelper.IsSmallScreen) ? 48 : 64;
                }
                else if (parameter.ToString() == "confirmationnumberfontsize")
                {
                    return (ScreenHelper.IsSmallScreen) ? 64 : 90;
                }
                else if (parameter.ToString() == "confirmationproviderblockwidth")
                {
                return (ScreenHelper.IsSmallScreen) ? 250 : 350;
                }
                else if (parameter.ToString() == "confirmationproviderblockheight")
                {
                return (ScreenHelper.IsSmallScreen) ? 150 : 220;
                }
                else if (parameter.ToString() == "confirmationproviderwidth")
                {
                return (ScreenHelper.IsSmallScreen) ? 150 : 240;
                }
            }

            // Reached for a null parameter or for any key not listed above, so a mistyped key
            // surfaces as this exception when the binding is evaluated.
            throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding that pushes a value back to its source through this converter reaches
            // this exception.
            throw new NotImplementedException();
        }
    }
}
