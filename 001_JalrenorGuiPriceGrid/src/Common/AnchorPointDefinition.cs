/*
 * Pairs a monthly tenor with a curve name and also acts as an equality comparer for such pairs:
 * two definitions match when both tenor and curve name are equal.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.PriceGrid.Common;

public class AnchorPointDefinition : IEqualityComparer<AnchorPointDefinition>
{
    public AnchorPointDefinition(MonthlyTenor tenor, string curveName)
    {
        Tenor = tenor;
        CurveName = curveName;
    }

    public MonthlyTenor Tenor { get; set; }

    public string CurveName { get; set; }

    public bool Equals(AnchorPointDefinition? x, AnchorPointDefinition? y)
    {
        if (ReferenceEquals(x, y))
        {
            return true;
        }
        if (x is null || y is null)
        {
            return false;
        }
        return x.Tenor == y.Tenor
               && x.CurveName == y.CurveName;
    }

    public int GetHashCode(AnchorPointDefinition obj)
    {
        // The hash XORs the tenor and name hashes, so definitions that Equals treats as equal
        // always get the same hash.
        return obj.Tenor.GetHashCode() ^ obj.CurveName.GetHashCode();
    }
}
