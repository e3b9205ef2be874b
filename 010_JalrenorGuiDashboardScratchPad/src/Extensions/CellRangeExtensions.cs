/*
 * Converts a spreadsheet CellRange's top-left and bottom-right corners into CellPoint values,
 * passing the column index before the row index.
 */
using DevExpress.Spreadsheet;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Extensions;

public static class CellRangeExtensions
{
    public static CellPoint TopLeft(this CellRange cellRange)
    {
        return new CellPoint(cellRange.LeftColumnIndex, cellRange.TopRowIndex);
    }

    public static CellPoint BottomRight(this CellRange cellRange)
    {
        return new CellPoint(cellRange.RightColumnIndex, cellRange.BottomRowIndex);
    }
}
