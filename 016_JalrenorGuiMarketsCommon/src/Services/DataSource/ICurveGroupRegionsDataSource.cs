/*
 * Dynamic data source of curve group region collections that is disposable. It also lists the flat
 * set of markets filter items that the filter controller snapshots, applies and restores.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;

namespace Jalrenor.Gui.Markets.Common.Services.DataSource;

public interface ICurveGroupRegionsDataSource : IDynamicDataSource<CurveGroupRegionCollection>, IDisposable
{
    IEnumerable<MarketsFilterItem> GetMarketsFilterItems();
}
