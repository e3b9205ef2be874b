/*
 * Compares lists of monthly tenors by content for use as dictionary or set keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.PriceGrid.Comparers;

public sealed class MonthlyTenorRangeComparer : IEqualityComparer<IList<MonthlyTenor>>
{
    public bool Equals(IList<MonthlyTenor>? x, IList<MonthlyTenor>? y)
    {
        if (ReferenceEquals(x, y))
        {
            return true;
        }
        if (x is null)
        {
            return false;
        }
        if (y is null)
        {
            return false;
        }
        // Both lists must have the same runtime type, so an array and a List holding the same
        // tenors in the same order count as different.
        return x.GetType() == y.GetType() && x.SequenceEqual(y);
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public int GetHashCode(IList<MonthlyTenor> obj)
    {
        // The hash uses only the count and the read-only flag, so lists of the same length and
        // kind collide, and Equals then compares them element by element.
        return HashCode.Combine(obj.Count, obj.IsReadOnly);
    }
}
