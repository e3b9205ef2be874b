/*
 * Immutable address of one grid cell: its row index, its column type and its price cell index.
 */
using Jalrenor.Gui.Markets.Common.Common;

namespace Jalrenor.Gui.PriceGrid.Common;

public class GridCellPoint(int rowIndex, ColumnType columnType, int priceCellIndex)
{
    public int RowIndex { get; } = rowIndex;
    public ColumnType ColumnType { get; } = columnType;
    public int PriceCellIndex { get; } = priceCellIndex;
}
