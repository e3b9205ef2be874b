/*
 * Internal disposable service that combines a curve group regions data source with a stream of
 * price curve settings. It produces a stream of filter item argument lists.
 */
using System;
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Markets.Common.Services.DataSource;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

internal interface ICurveVisibilityFilterService : IDisposable
{
    IObservable<IList<MarketsFilterItemArgs>> VisibilityFilter(
        ICurveGroupRegionsDataSource dataSource,
        IObservable<IList<PriceCurveSetting>> priceCurveSettings);
}
