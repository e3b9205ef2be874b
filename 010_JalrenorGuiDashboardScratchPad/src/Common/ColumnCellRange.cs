/*
 * Describes a vertical run of cells in one column between two row indices, both included, with
 * value equality so it can act as a dictionary or sorted key.
 */
using System;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

public sealed class ColumnCellRange(int columnIndex, int topRowIndex, int bottomRowIndex)
{
    public int ColumnIndex { get; } = columnIndex;

    public int TopRowIndex { get; } = topRowIndex;

    public int BottomRowIndex { get; } = bottomRowIndex;

    /// <summary>
    /// Computed once from the constructor arguments, counting both ends: rows 3 to 5 give 5 - 3 + 1
    /// = 3; a bottom above the top gives zero or a negative count.
    /// </summary>
    public int RowCount { get; } = bottomRowIndex - topRowIndex + 1;

    // Override Equals for value comparison
    public override bool Equals(object? obj)
    {
        if (obj is not ColumnCellRange other)
            return false;

        // RowCount is left out because it follows from the two row bounds.
        return ColumnIndex == other.ColumnIndex &&
               TopRowIndex == other.TopRowIndex &&
               BottomRowIndex == other.BottomRowIndex;
    }

    // Override GetHashCode to ensure consistent hash codes between equal objects
    public override int GetHashCode()
    {
        return HashCode.Combine(ColumnIndex, TopRowIndex, BottomRowIndex);
    }

    // Override ToString for better debugging experience
    public override string ToString()
    {
        return $"ColumnCellRange : ColumnIndex [{ColumnIndex}] , TopRowIndex [{TopRowIndex}] , BottomRowIndex [{BottomRowIndex}]";
    }
}
