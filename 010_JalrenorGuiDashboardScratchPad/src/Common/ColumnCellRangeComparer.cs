/*
 * Sorts ColumnCellRange values by column, then top row, then bottom row; a null sorts before any
 * range.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class ColumnCellRangeComparer : IComparer<ColumnCellRange>
{
    public int Compare(ColumnCellRange? x, ColumnCellRange? y)
    {
        if (ReferenceEquals(x, y))
            return 0;

        if (ReferenceEquals(null, y))
            return 1;

        if (ReferenceEquals(null, x))
            return -1;

        int columnResult = x.ColumnIndex.CompareTo(y.ColumnIndex);
        if (columnResult != 0)
            return columnResult;

        int topRowResult = x.TopRowIndex.CompareTo(y.TopRowIndex);
        if (topRowResult != 0)
            return topRowResult;

        // With equal column and top row, the bottom row decides, so rows 2–4 sort before rows 2–6
        // in one column, and a zero result agrees with ColumnCellRange.Equals.
        return x.BottomRowIndex.CompareTo(y.BottomRowIndex);
    }
}
