/*
 * Joins every region collection's filters into one flat sequence of their items. Returns null when
 * the data source has no items, and the sequence is lazy, so it reads the collections when it is
 * enumerated.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;

namespace Jalrenor.Gui.Markets.Common.Services.DataSource;

[ExcludeFromCodeCoverage]
public class CurveGroupRegionsDataSource : DynamicDataSource<CurveGroupRegionCollection>, ICurveGroupRegionsDataSource
{
    public IEnumerable<MarketsFilterItem>? GetMarketsFilterItems()
    {
        return GetMarketsFilterItems(Items());
    }

    private static IEnumerable<MarketsFilterItem>? GetMarketsFilterItems(IEnumerable<CurveGroupRegionCollection>? curveGroupRegions)
    {
        return curveGroupRegions?
            .SelectMany(cgr => cgr.CurveRegionFilters)
            .SelectMany(cg => cg.Items);        
    }
}
