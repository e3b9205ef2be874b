/*
 * Carries a worksheet id and the tenor dates for each single-column cell range, in a SortedList
 * whose builder must supply a comparer for the keys.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public class WorksheetTenorsUpdate(int worksheetId, SortedList<ColumnCellRange, IList<DateTime>> tenorCellRanges)
{
    public int WorksheetId { get; } = worksheetId;

    public SortedList<ColumnCellRange, IList<DateTime>> TenorCellRanges { get; } = tenorCellRanges;
}
