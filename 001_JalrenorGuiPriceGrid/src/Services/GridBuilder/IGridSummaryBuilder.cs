/*
 * Turns a sequence of column infos into a list of DevExpress GridSummaryItem objects.
 */
using System.Collections.Generic;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IGridSummaryBuilder
{
    IList<GridSummaryItem> GetSummaryItems(IEnumerable<ColumnInfo> columnInfos);
}
