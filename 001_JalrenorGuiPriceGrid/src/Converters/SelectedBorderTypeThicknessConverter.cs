/*
 * Converts a SelectedCellBorderType into a 2-unit border on chosen sides. Top leaves the bottom
 * edge open, Sides draws only left and right, and Bottom leaves the top edge open. All draws every
 * edge and None draws no border. Non-enum input leaves the binding target unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Markets.Common.Common;

namespace Jalrenor.Gui.PriceGrid.Converters;

[ExcludeFromCodeCoverage]
public class SelectedBorderTypeThicknessConverter : IValueConverter
{
    /// <summary>
    /// Thickness arguments are in the order left, top, right, bottom; for example, TopBorder (2, 2,
    /// 2, 0) draws every edge except the bottom.
    /// </summary>
    private static readonly Thickness AllBorder = new(2);
    private static readonly Thickness TopBorder = new(2, 2, 2, 0);
    private static readonly Thickness SideBorder = new(2, 0, 2, 0);
    private static readonly Thickness BottomBorder = new(2, 0, 2, 2);
    private static readonly Thickness NoBorder = new(0);

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not SelectedCellBorderType selectedCellBorderType)
        {
            return Binding.DoNothing;
        }

        switch (selectedCellBorderType)
        {
            case SelectedCellBorderType.All:
                return AllBorder;
            case SelectedCellBorderType.Top:
                return TopBorder;
            case SelectedCellBorderType.Sides:
                return SideBorder;
            case SelectedCellBorderType.Bottom:
                return BottomBorder;
            case SelectedCellBorderType.None:
                return NoBorder;
            // Values outside the named cases fall back to no border, the same as None.
            default:
                return NoBorder;
        }
    }

    public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        return null;
    }
}
