/*
 * Sets ColumnInfo.CanSelectSpreads on the live-price column of each header band, but only for
 * columns that hold at least one selected cell. Columns with no selection are skipped and keep
 * their earlier value. The flag is true only when the selected cells form a pair of one tenor
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.Command;

internal class ColumnCellsSpreadsEnabledService : IColumnCellsSpreadsEnabledService
{
    private const int SpreadCellCount = 2;

    public void UpdateBandLiveColumnsCanSelectSpreads(IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders)
    {
        foreach (ColumnInfo columnInfo in livePriceHeaders
            .Select(header => header.LivePriceBandInfo.LivePriceColumnInfo)
            .Where(columnInfo => HasSelected(columnInfo.Details())))
        {
            columnInfo.CanSelectSpreads = CanSelectSpreads(columnInfo);
        }
    }

    private static bool HasSelected(BandInfoDetails bandInfoDetails)
    {
        // PriceCells() may return null; the null-conditional call and ?? false treat that as no
        // selection, so the column is skipped.
        return bandInfoDetails.PriceCells()
            ?.Exists(priceCell => priceCell.IsSelected)
            ?? false;
    }

    private static bool CanSelectSpreads(ColumnInfo columnInfo)
    {
        // PriceCells() is dereferenced directly here, since HasSelected has already filtered out
        // columns whose list is null.
        List<PriceCellViewModel> priceCells = columnInfo.Details().PriceCells();
        // Only Monthly and Quarterly cells are counted, so for example 2 selected Monthly plus a
        // selected cell of another tenor type still gives true.
        int monthlyCount = priceCells.Count(cell => cell.PriceCellInfo().TenorType == RowTenorType.Monthly && cell.IsSelected);
        int quarterlyCount = priceCells.Count(cell => cell.PriceCellInfo().TenorType == RowTenorType.Quarterly && cell.IsSelected);

        // A spread needs exactly two selected cells of one tenor type: 2 Monthly and 0 Quarterly, or
        // 0 Monthly and 2 Quarterly. 1 Monthly with 1 Quarterly, or 3 Monthly, gives false.
        return monthlyCount == SpreadCellCount && quarterlyCount == 0
               || monthlyCount == 0 && quarterlyCount == SpreadCellCount;
    }
}
