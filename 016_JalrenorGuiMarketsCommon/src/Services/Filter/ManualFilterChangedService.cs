/*
 * Turns manual filter-change signals into lists of filter item arguments read from a data source.
 * All subscribers share one published connection. RaiseFilterChanged pushes a signal, and the live
 * connection then reads the data source and emits the mapped items. The first FilterChanged call
 * builds and connects the pipeline. Later calls reuse that pipeline and ignore their dataSource
 * argument. Dispose tears down the connection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Markets.Common.Services.DataSource;

namespace Jalrenor.Gui.Markets.Common.Services.Filter;

internal sealed class ManualFilterChangedService : IManualFilterChangedService
{
    private readonly Subject<Unit> _filterChanged = new();
    private IConnectableObservable<IList<MarketsFilterItemArgs>> _connectable;

    private bool _connected;
    private IDisposable _disposable;

    private bool _disposed;

    [ExcludeFromCodeCoverage]
    ~ManualFilterChangedService()
    {
        Dispose(false);
    }

    public void RaiseFilterChanged()
    { 
        _filterChanged.OnNext(Unit.Default);
    }

    public IObservable<IList<MarketsFilterItemArgs>> FilterChanged(ICurveGroupRegionsDataSource dataSource)
    {
        if (!_connected)
        {
            // Connecting at once subscribes to _filterChanged before anyone listens. Signals
            // raised while there are no subscribers are read but their results are lost.
            _connectable = GetFilterChanged(dataSource).Publish();
            _disposable = _connectable.Connect();
            _connected = true;
        }

        return _connectable.AsObservable();
    }
    private IObservable<IList<MarketsFilterItemArgs>> GetFilterChanged(ICurveGroupRegionsDataSource dataSource)
    {
        return Observable.Create<IList<MarketsFilterItemArgs>>(obs =>
        {
            var disposable = _filterChanged.Subscribe(_ =>
            {
                var items = dataSource.GetMarketsFilterItems()?.ToList();
                // A null item set emits nothing. An empty set still emits an empty list.
                if (items == null) return;
                var viewModel = items
                    .Select(i => new MarketsFilterItemArgs(i.Definition().LinkedCurve, i.CanSelect, i.IsSelected))
                    .ToList();
                obs.OnNext(viewModel);
            });

            return () => disposable.Dispose();
        });
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed) return;
        // The finalizer path skips this, so the connection is released only by an explicit
        // Dispose.
        if (disposing)
            _disposable?.Dispose();
        _disposed = true;
    }
}
