/*
 * Holds an immutable column and row index pair with value equality, so two instances with the same
 * indices compare equal and hash alike, for example as dictionary keys.
 */
using System;

namespace Jalrenor.Gui.Markets.Common.Models;

public class CellPoint
{
    public CellPoint(int columnIndex, int rowIndex)
    {
        ColumnIndex = columnIndex;
        RowIndex = rowIndex;
    }

    public int ColumnIndex { get; }

    public int RowIndex { get; }

    public override bool Equals(object? obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Needs exactly the same runtime type, so an instance of a derived class never equals a
        // base CellPoint with the same indices.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((CellPoint)obj);
    }

    protected bool Equals(CellPoint other)
    {
        return ColumnIndex == other.ColumnIndex && RowIndex == other.RowIndex;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(ColumnIndex, RowIndex);
    }

    public override string ToString()
    {
        return $"CellPoint : ColumnIndex [{ColumnIndex}], RowIndex [{RowIndex}]";
    }
}
