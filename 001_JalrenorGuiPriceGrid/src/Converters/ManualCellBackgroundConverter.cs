/*
 * Picks a cell background brush from three bound bool values, read in a fixed order: changed,
 * selected, read-only. Read-only takes priority over everything else. Otherwise the changed and
 * selected flags together choose one of four brushes. If any of the three values is not a bool,
 * the binding target is left unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

namespace Jalrenor.Gui.PriceGrid.Converters;

[ExcludeFromCodeCoverage]
public class ManualCellBackgroundConverter : IMultiValueConverter
{
    public SolidColorBrush ChangedBrush { get; set; }
    public SolidColorBrush SelectedChangedBrush { get; set; }
    
    public SolidColorBrush UnChangedBrush { get; set; }
    public SolidColorBrush SelectedUnChangedBrush { get; set; }
    
    public SolidColorBrush ReadOnlyBrush { get; set; }

    public object? Convert(object[]                 values,
                           Type?                    targetType,
                           object?                  parameter,
                           System.Globalization.CultureInfo? culture)
    {
        // Indexes 0, 1 and 2 are read without a length check, so the multi-binding must supply at
        // least three values.
        if (values[0] is not bool isChanged)
        {
            return Binding.DoNothing;
        }
        if (values[1] is not bool isSelected)
        {
            return Binding.DoNothing;
        }
        if (values[2] is not bool isReadOnly)
        {
            return Binding.DoNothing;
        }

        if (isReadOnly)
        {
            return ReadOnlyBrush;
        }

        // Example: changed true and selected true gives SelectedChangedBrush; changed false and
        // selected false gives UnChangedBrush.
        switch (isChanged)
        {
            case true when !isSelected:
                return ChangedBrush;
            
            case true:
                return SelectedChangedBrush;
            default:
            {
                if (!isSelected)
                {
                    return UnChangedBrush;
                }
                
                return SelectedUnChangedBrush;
            }
        }
    }

    public object[] ConvertBack(object? value, Type[]? targetTypes, object? parameter, System.Globalization.CultureInfo? culture)
    {
        return [];
    }
}
