/*
 * Picks a background brush from two bound booleans, a parent flag and a child flag, with the
 * parent flag taking precedence.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Jalrenor.Gui.CurveSettings.Converters;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class IsParentOrChildBackgroundConverter : IMultiValueConverter
{
    public SolidColorBrush? DefaultBrush { get; set; }
    public SolidColorBrush? ParentBrush { get; set; }
    public SolidColorBrush? ChildBrush { get; set; }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Expects exactly two values in order: parent flag, then child flag. Any other count, or a
        // value that is not a bool, returns Binding.DoNothing and leaves the target unchanged.
        if (values.Length != 2)
            return Binding.DoNothing;

        if (values[0] is not bool isParent)
            return Binding.DoNothing;

        if (values[1] is not bool isChild)
            return Binding.DoNothing;

        // When both flags are true, (true, true) yields ParentBrush. When both are false, (false,
        // false) yields DefaultBrush.
        if (isParent)
            return ParentBrush!;

        // A brush property that was never set is returned as null.
        return isChild
            ? ChildBrush!
            : DefaultBrush!;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
