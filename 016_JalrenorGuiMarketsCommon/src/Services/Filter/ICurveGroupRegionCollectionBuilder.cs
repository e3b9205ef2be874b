/*
 * Turns user markets into the curve group region collections that the filter controller loads into
 * its data source.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface ICurveGroupRegionCollectionBuilder
{
    List<CurveGroupRegionCollection> GetCurveGroupRegions(IEnumerable<UserMarket> userMarkets);
}
