/*
 * Disposable service whose RaiseFilterChanged the filter controller calls on apply. For a given
 * data source, it exposes a stream of filter item argument lists.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Services.DataSource;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IManualFilterChangedService : IDisposable
{
    void RaiseFilterChanged();

    IObservable<IList<MarketsFilterItemArgs>> FilterChanged(ICurveGroupRegionsDataSource dataSource);
}
