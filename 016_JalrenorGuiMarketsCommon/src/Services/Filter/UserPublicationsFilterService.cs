/*
 * Turns each list of publication curve ids into selectability and selection arguments for the
 * market filter items. The first call builds one shared, already connected stream from that call's
 * data source and id stream; every later call returns that same stream and ignores its arguments.
 * Because Publish keeps no last value, a subscriber added later sees only lists computed after it
 * subscribes. Dispose ends the connection to the id stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

internal sealed class UserPublicationsFilterService : IUserPublicationsFilterService
{
    private System.Reactive.Subjects.IConnectableObservable<IList<MarketsFilterItemArgs>>? _connectable;
    private bool _connected;
    private IDisposable? _disposable;
    private bool _disposed;

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~UserPublicationsFilterService()
    {
        Dispose(disposing: false);
    }

    public IObservable<IList<MarketsFilterItemArgs>> PublicationsFilter(ICurveGroupRegionsDataSource dataSource, IObservable<IList<int>> publicationCurveIds)
    {
        // Only the first call builds and connects the pipeline.
        if (!_connected)
        {
            _connectable = publicationCurveIds
                .Select(ids => MarketsFilterWithPublication(dataSource, ids))
                .Publish();
            _disposable = _connectable.Connect();
            _connected = true;
        }

        return _connectable!.AsObservable();
    }

    private static List<MarketsFilterItemArgs>? MarketsFilterWithPublication(ICurveGroupRegionsDataSource dataSource, IList<int> curveIds)
    {
        var marketsFilterItems = dataSource.GetMarketsFilterItems()?.ToList();
            
        // A null item sequence from the data source gives a null list rather than an empty one.
        if (marketsFilterItems == null)
        {
            return null;
        }

        var marketfilterItemArgs = new List<MarketsFilterItemArgs>();
        foreach (var marketsFilterItem in marketsFilterItems)
        {
            // Non-manual items and manual drafts pass through with their current CanSelect and
            // IsSelected values.
            if (!marketsFilterItem.IsManual || marketsFilterItem.IsManual && marketsFilterItem.Definition().IsDraft)
            {
                var e = new MarketsFilterItemArgs(marketsFilterItem.Definition().LinkedCurve, marketsFilterItem.CanSelect,
                    marketsFilterItem.IsSelected);
                marketfilterItemArgs.Add(e);
                continue;
            }
            // A manual, non-draft item with no price curve id gets no entry at all.
            if (marketsFilterItem.Definition().PriceCurveId.HasValue)
            {
                var publisherCanSelect = curveIds.Contains(marketsFilterItem.Definition().PriceCurveId!.Value);
                // Reads as (published and currently not selectable) or already selected. For
                // example, an item with CanSelect false and IsSelected false whose id is in the
                // list comes out selected; an item already selectable and unselected stays
                // unselected.
                var isSelected = publisherCanSelect && !marketsFilterItem.CanSelect || marketsFilterItem.IsSelected; 
                var e = new MarketsFilterItemArgs(marketsFilterItem.Definition().LinkedCurve, publisherCanSelect, isSelected);
                marketfilterItemArgs.Add(e);
            }
        }

        return marketfilterItemArgs;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            _disposable?.Dispose();
        }

        _disposed = true;
    }
}
