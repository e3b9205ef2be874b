/*
 * Sets CanSelectSpreads on each column that has at least one selected price cell. It is true only
 * when exactly two cells of one tenor type, monthly or quarterly, are selected and none of the
 * other type is.
 */
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridSummary
{
    internal class CanSelectSpreadsService : ICanSelectSpreadsService
    {
        public void UpdateColumnsCanSelectSpreads(List<ColumnInfo> columnInfos)
        {
            // Columns with no selected cell are skipped and keep whatever CanSelectSpreads value
            // they already had.
            columnInfos.Where(columnInfo => columnInfo.Details().PriceCells().Any(priceCell => priceCell.IsSelected)).ToList()
                .ForEach(columnInfo => { columnInfo.CanSelectSpreads = CanSelectSpreads(columnInfo); });
        }

        private static bool CanSelectSpreads(ColumnInfo columnInfo)
        {
            var priceCells = columnInfo.Details().PriceCells();

            int selectedMonthlyCount = priceCells.Count(cell => cell.PriceCellInfo().TenorType == RowTenorType.Monthly && cell.IsSelected);
            int selectedQuarterlyCount = priceCells.Count(cell => cell.PriceCellInfo().TenorType == RowTenorType.Quarterly && cell.IsSelected);

            // Annual selections are not counted. Two monthly plus one annual gives true; two
            // monthly plus one quarterly gives false.
            return selectedMonthlyCount is 2 && selectedQuarterlyCount is 0
                || selectedMonthlyCount is 0 && selectedQuarterlyCount is 2;
        }
    }
}
