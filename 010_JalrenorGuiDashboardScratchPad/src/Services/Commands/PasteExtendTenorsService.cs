using Jalrenor.Gui.Dashboard.ScratchPad.Common;

using DevExpress.Spreadsheet;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

/// -------------------------------------------------------------------------------------------------
/// <summary>   Service for pasting and extending tenors. </summary>
/// -------------------------------------------------------------------------------------------------

internal class PasteExtendTenorsService : IPasteExtendTenorsService
{
    /// -------------------------------------------------------------------------------------------------
    /// <summary>   Gets the tenors update for the specified copy area and target area. </summary>
    ///
    /// <param name="worksheetId">                              Identifier for the worksheet. </param>
    /// <param name="copyArea">                                 Area of the copy. </param>
    /// <param name="targetArea">                               Area of the target. </param>
    /// <returns>   The tenors update. </returns>
    /// -------------------------------------------------------------------------------------------------

    public WorksheetTenorsUpdate GetTenorsUpdate(int worksheetId, CellRange copyArea, CellRange targetArea)
    {
        // Offset by this column so each copied column lands at the same relative position from the
        // target's left edge.
        int startCopyColumn = copyArea.LeftColumnIndex;
        // Only columns where every copied cell holds a date get tenors. Other columns are left out
        // of the update.
        var columns = copyArea.GroupBy(a => a.ColumnIndex)
            .Where(cells => cells.Any()
                            && cells.All(cell => cell.Value.IsDateTime));

        // A target below the copy continues the series forwards from the last date. A target
        // starting on or above the copy's top row continues backwards from the first date.
        SortedList<ColumnCellRange, IList<DateTime>> tenorCollections = copyArea.TopRowIndex < targetArea.TopRowIndex
            ? GetTenorsAfterLast(columns, copyArea.RowCount, targetArea, startCopyColumn)
            : GetTenorsBeforeFirst(columns, targetArea, startCopyColumn);

        return new WorksheetTenorsUpdate(worksheetId, tenorCollections);
    }

    /// -------------------------------------------------------------------------------------------------
    /// <summary>   Gets tenors after last. </summary>
    ///
    /// <param name="columns">          The columns. </param>
    /// <param name="copyRowCount">     Number of copy rows. </param>
    /// <param name="targetArea">       Area of the target. </param>
    /// <param name="startCopyColumn">  The start copy column. </param>
    ///
    /// <returns>   The tenors after last. </returns>
    /// -------------------------------------------------------------------------------------------------

    private static SortedList<ColumnCellRange, IList<DateTime>> GetTenorsAfterLast(IEnumerable<IGrouping<int, Cell>> columns, int copyRowCount, CellRange targetArea, int startCopyColumn)
    {
        SortedList<ColumnCellRange, IList<DateTime>> tenorCollections = new SortedList<ColumnCellRange, IList<DateTime>>(new ColumnCellRangeComparer());

        foreach (var cells in columns)
        {
            Cell lastCell = cells.Last();
            int offset = cells.Key - startCopyColumn;
            // Going forwards, at least as many rows as were copied are filled. Copying 3 rows into
            // a 1-row target still produces a 3-row range.
            int rowCount = Math.Max(copyRowCount, targetArea.RowCount);
            ColumnCellRange columnRange = new ColumnCellRange(targetArea.LeftColumnIndex + offset, targetArea.TopRowIndex, targetArea.TopRowIndex + rowCount - 1);

            var collection = new List<DateTime>();
            for (int i = 1; i <= rowCount; i++)
            {
                // Each date is offset from the same last date, so month-end clamping does not
                // build up: Jan 31 gives Feb 28 or 29, then Mar 31.
                collection.Add(lastCell.Value.DateTimeValue.AddMonths(i));
            }

            tenorCollections.Add(columnRange, collection);
        }

        return tenorCollections;
    }

    /// -------------------------------------------------------------------------------------------------
    /// <summary>   Gets tenors before first. </summary>
    ///
    /// <param name="columns">          The columns. </param>
    /// <param name="targetArea">       Area of the target. </param>
    /// <param name="startCopyColumn">  The start copy column. </param>
    ///
    /// <returns>   The tenors before first. </returns>
    /// -------------------------------------------------------------------------------------------------

    private static SortedList<ColumnCellRange, IList<DateTime>> GetTenorsBeforeFirst(IEnumerable<IGrouping<int, Cell>> columns, CellRange targetArea, int startCopyColumn)
    {
        SortedList<ColumnCellRange, IList<DateTime>> tenorCollections = new SortedList<ColumnCellRange, IList<DateTime>>(new ColumnCellRangeComparer());

        foreach (var cells in columns)
        {
            Cell firstCell = cells.First();
            int offset = cells.Key - startCopyColumn;
            int rowCount = targetArea.RowCount;
            ColumnCellRange columnRange = new ColumnCellRange(targetArea.LeftColumnIndex + offset, targetArea.TopRowIndex, targetArea.BottomRowIndex);
            var collection = new List<DateTime>(rowCount);
            // Going backwards, exactly the target's rows are filled, oldest first. A first date of
            // Apr 15 with 3 target rows gives Jan 15, Feb 15, Mar 15.
            DateTime first = firstCell.Value.DateTimeValue;
            for (int i = 0; i < rowCount; i++)
            {
                // Every date is offset from the same first date, so month-end clamping does not
                // build up: May 31 with 3 rows gives Feb 28 or 29, Mar 31, Apr 30.
                collection.Add(first.AddMonths(i - rowCount));
            }

            tenorCollections.Add(columnRange, collection);
        }

        return tenorCollections;
    }
}
