/*
 * Maps a ParentChildBorderBrush state to one of four settable brushes, one way only. The states
 * are the ones PublisherBorderBrushService assigns to each publisher's PublisherBorderBrush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Jalrenor.Gui.CurveSettings.Common;

namespace Jalrenor.Gui.CurveSettings.Converters;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class ParentChildBorderBrushConverter : IValueConverter
{
    public SolidColorBrush? HasChangedBrush { get; set; }
    public SolidColorBrush? DefaultBrush { get; set; }
    public SolidColorBrush? ParentBrush { get; set; }
    public SolidColorBrush? ChildBrush { get; set; }

    public object Convert(object? value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null value, or a value that is not this enum, returns Binding.DoNothing, so the border
        // keeps its current brush.
        if (value is not ParentChildBorderBrush brush)
            return Binding.DoNothing;

        // Changed, Parent and Child each get their own brush. None, and any numeric value outside
        // the named members, both fall back to DefaultBrush.
        return brush switch
        {
            ParentChildBorderBrush.Changed => HasChangedBrush!,
            ParentChildBorderBrush.Parent => ParentBrush!,
            ParentChildBorderBrush.Child => ChildBrush!,
            ParentChildBorderBrush.None => DefaultBrush!,
            _ => DefaultBrush!
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Brush-to-state conversion is not supported, so this converter can only be bound one way.
        throw new NotSupportedException();
    }
}
