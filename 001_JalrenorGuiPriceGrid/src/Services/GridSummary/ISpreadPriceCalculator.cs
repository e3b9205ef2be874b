/*
 * Performs the spread price calculation for one column info and returns nothing.
 */
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSummary;

public interface ISpreadPriceCalculator
{
    void Calculate(ColumnInfo columnInfo);
}
