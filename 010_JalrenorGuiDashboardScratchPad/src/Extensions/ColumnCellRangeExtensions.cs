using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Extensions;

/// <summary>
/// Helpers for row spans within a single column; ranges in different columns never overlap or
/// touch.
/// </summary>
public static class ColumnCellRangeExtensions
{
    public static CellPoint CellPointTop(this ColumnCellRange columnCellRange) =>
        new(columnCellRange.ColumnIndex, columnCellRange.TopRowIndex);

    public static CellPoint CellPointBottom(this ColumnCellRange columnCellRange) =>
        new(columnCellRange.ColumnIndex, columnCellRange.BottomRowIndex);

    /// <summary>
    /// True when the ranges share a row or sit next to each other with no gap, e.g. rows 2-4 and
    /// 5-7 in one column.
    /// </summary>
    public static bool IntersectsCellRange(this ColumnCellRange columnCellRange, ColumnCellRange other)
    {
        return OverlapsCellRange(columnCellRange, other) || TouchesCellRange(columnCellRange, other);
    }

    /// <summary>
    /// Shared rows only, assuming TopRowIndex &lt;= BottomRowIndex; rows 2-4 and 4-6 overlap at row
    /// 4.
    /// </summary>
    public static bool OverlapsCellRange(this ColumnCellRange columnCellRange, ColumnCellRange other)
    {
        if (columnCellRange.ColumnIndex != other.ColumnIndex)
        {
            return false;
        }

        // Check if 'other' starts within 'this'
        var startsWithin =
            columnCellRange.TopRowIndex <= other.TopRowIndex && other.TopRowIndex <= columnCellRange.BottomRowIndex;

        // Check if 'other' ends within 'this'
        var endsWithin = columnCellRange.TopRowIndex <= other.BottomRowIndex &&
                         other.BottomRowIndex <= columnCellRange.BottomRowIndex;

        // Check if 'this' is completely within 'other'
        var contains = other.TopRowIndex <= columnCellRange.TopRowIndex &&
                       other.BottomRowIndex >= columnCellRange.BottomRowIndex;

        // Return true if any of the conditions are met
        return startsWithin || endsWithin || contains;
    }

    /// <summary>
    /// Adjacency only: rows 2-4 touch 5-7 but not 6-7, since row 5 is a gap, and a shared row
    /// counts as overlap, not touch.
    /// </summary>
    public static bool TouchesCellRange(this ColumnCellRange columnCellRange, ColumnCellRange other)
    {
        if (columnCellRange.ColumnIndex != other.ColumnIndex)
        {
            return false;
        }

        // Check if 'other' is directly above 'this'
        var isDirectlyAbove = other.TopRowIndex == columnCellRange.BottomRowIndex + 1;

        // Check if 'other' is directly below 'this'
        var isDirectlyBelow = other.BottomRowIndex == columnCellRange.TopRowIndex - 1;

        // Return true if 'other' is directly above or below 'this'
        return isDirectlyAbove || isDirectlyBelow;
    }
}
