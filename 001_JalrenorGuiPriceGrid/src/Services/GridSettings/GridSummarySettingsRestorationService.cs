
/*
 * Reapplies saved summary selections to price columns. For each column it finds the saved setting
 * with the same LinkedCurve and turns on the column's summary when that setting lists any averages
 * or spreads. It then marks the matching price cells as selected averages or spreads. Columns
 * without a saved setting are left as they are.
 */
namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal class GridSummarySettingsRestorationService : IGridSummarySettingsRestorationService
{
    public void RestoreSelectedSpreadsAndAverages(
        List<ColumnInfo> columnInfos,
        DashboardPriceGridSettings priceGridSettings)
    {
        columnInfos.ForEach(
            columnInfo =>
                {
                    var priceColumnSetting =
                        priceGridSettings.PriceColumnSettings.Find(
                            s => s.LinkedCurve == columnInfo.Details().LinkedCurve);

                    if (priceColumnSetting == null)
                    {
                        return;
                    }

                    var priceCells = columnInfo.Details().PriceCells();

                    // The property pattern treats a null array like an empty one. For example, a
                    // setting with two average tenors and no Spreads sets ShowSummary once and
                    // flags only averages.
                    if (priceColumnSetting.Averages is { Length: > 0 })
                    {
                        columnInfo.ShowSummary = true;
                        RestoreAverages(priceColumnSetting, priceCells);
                    }

                    if (priceColumnSetting.Spreads is { Length: > 0 })
                    {
                        columnInfo.ShowSummary = true;
                        RestoreSpreads(priceColumnSetting, priceCells);
                    }
                });
    }

    private static void RestoreAverages(
        PriceColumnSetting priceColumnSetting,
        IList<PriceCellViewModel> priceCells)
    {
        foreach (var tenorValue in priceColumnSetting.Averages)
        {
            // Only the first cell with the tenor value is flagged. Tenor values with no matching
            // cell, or whose cell has no live price, are skipped silently.
            var priceCellViewModel = priceCells.FirstOrDefault(cell => cell.PriceCellInfo().TenorValue == tenorValue);
            if (priceCellViewModel?.LivePrice is not null)
            {
                priceCellViewModel.LivePrice.IsSelectedAverage = true;
            }
        }
    }
    private static void RestoreSpreads(
        PriceColumnSetting priceColumnSetting,
        IList<PriceCellViewModel> priceCells)
    {
        foreach (var tenorValue in priceColumnSetting.Spreads)
        {
            var priceCellViewModel = priceCells.FirstOrDefault(cell => cell.PriceCellInfo().TenorValue == tenorValue);
            if (priceCellViewModel?.LivePrice is not null)
            {
                priceCellViewModel.LivePrice.IsSelectedSpread = true;
            }
        }
    }
}
