/*
 * Gives equality for single manual curve definitions by Id, Name and price curve definition Id. It
 * also gives equality for lists of them regardless of their order: each list is sorted by Id and
 * then compared item by item with the single-item comparer.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Markets.Common.Comparers;

internal class ManualCurveDefinitionComparer : EqualityComparer<ManualCurveDefinition<MonthlyTenor>>
{
    public override bool Equals(ManualCurveDefinition<MonthlyTenor> x, ManualCurveDefinition<MonthlyTenor> y)
    {
        if (x == y) return true;

        if (x == null) return false;
        if (y == null) return false;

        if (x.Id                    != y.Id)                    return false;
        if (x.Name                  != y.Name)                  return false;
        if (x.PriceCurveDefinitionId != y.PriceCurveDefinitionId) return false;

        return true;
    }
    /// <summary>
    /// Hashes by Id alone, which agrees with Equals because equal definitions always share an Id.
    /// </summary>
    public override int GetHashCode(ManualCurveDefinition<MonthlyTenor> obj) => obj.Id.GetHashCode();
}

internal class ManualCurveDefinitionsComparer : EqualityComparer<IList<ManualCurveDefinition<MonthlyTenor>>>
{
    public override bool Equals(
        IList<ManualCurveDefinition<MonthlyTenor>> x,
        IList<ManualCurveDefinition<MonthlyTenor>> y)
    {
        if (x == y) return true;

        if (x == null) return false;
        if (y == null) return false;

        // Sorting both lists by Id makes input order irrelevant. Lists of different lengths
        // compare unequal, because SequenceEqual checks length as well.
        var result1 = x.OrderBy(d => d.Id).ToList();

        var result2 = y.OrderBy(d => d.Id).ToList();

        return result1.SequenceEqual(result2, new ManualCurveDefinitionComparer());
    }

    [ExcludeFromCodeCoverage]
    public override int GetHashCode(IList<ManualCurveDefinition<MonthlyTenor>> obj) => obj.GetHashCode();
}
