/*
 * Creates one custom grid summary item per column, in input order, bound to that column's cell in
 * the row's PriceCells and tagged with its ColumnInfo so the code computing custom summaries can
 * find the column.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

internal class GridSummaryBuilder : IGridSummaryBuilder
{
    public IList<GridSummaryItem> GetSummaryItems(IEnumerable<ColumnInfo> columnInfos)
    {
        return columnInfos.Select(columnInfo => new GridSummaryItem
        {
            FieldName = $"RowData.Row.PriceCells[{columnInfo.PriceCellIndex}]",
            Tag = columnInfo,
            SummaryType = SummaryItemType.Custom
        }).ToList();
    }
}
