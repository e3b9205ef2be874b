/*
 * Holds an optional summary value and the display type to show it with.
 */
using Jalrenor.Gui.Markets.Common.Common;

namespace Jalrenor.Gui.PriceGrid.Common;

internal class SummaryDisplayItem
{
    public decimal? Value { get; set; }
    public SummaryDisplayItemType DisplayType { get; set; }
}
