/*
 * Combines a curve group regions data source with a stream of publication curve ids, producing a
 * stream of filter item argument lists.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Services.DataSource;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

public interface IUserPublicationsFilterService : IDisposable
{
    IObservable<IList<MarketsFilterItemArgs>> PublicationsFilter(
        ICurveGroupRegionsDataSource dataSource,
        IObservable<IList<int>> publicationCurveIds);
}
