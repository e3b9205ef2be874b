/*
 * Orders CellPoint values by column, then by row; a null sorts before any point, and two nulls
 * compare equal.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class CellPointComparer : IComparer<CellPoint>
{
    public int Compare(CellPoint? x, CellPoint? y)
    {
        if (ReferenceEquals(x, y))
            return 0;

        if (ReferenceEquals(null, y))
            return 1;

        if (ReferenceEquals(null, x))
            return -1;

        // Column decides first: (column 1, row 9) sorts before (column 2, row 0); rows only break
        // ties within one column.
        int result = x.ColumnIndex.CompareTo(y.ColumnIndex);
        return result != 0 ? result : x.RowIndex.CompareTo(y.RowIndex);
    }
}
