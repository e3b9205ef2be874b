/*
 * Keeps a region header's three-state selection in step with the selectable items of its
 * collection, in both directions. When the header becomes true or false, that value is pushed to
 * every item whose CanSelect is true; when any item's IsSelected or CanSelect changes, the header
 * is recomputed as true, false or null (mixed). The two update flags stop each direction from
 * feeding back into the other. Item subscriptions are rebuilt whenever the Items property changes,
 * and all handlers run on the dispatcher scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;

namespace Jalrenor.Gui.Markets.Common.Controllers;

public sealed class CurveRegionFilterItemCollectionController : ICurveRegionFilterItemCollectionController
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly CompositeDisposable _disposables = new();
    private readonly SerialDisposable _curveGroupHeaderDisposable = new();
    private CompositeDisposable? _curveItemDisposables;
    /// <summary>
    /// True while the header pushes its value to the items, so the items' own change notifications
    /// are not used to recompute the header during that loop.
    /// </summary>
    private bool _isHeaderUpdate;
    /// <summary>
    /// True while the header is being recomputed from the items, so that write is not pushed back
    /// down to the items.
    /// </summary>
    private bool _inItemUpdate;
    private bool _disposed;

    public CurveRegionFilterItemCollectionController(ISchedulerProvider schedulerProvider)
    {
        _schedulerProvider = schedulerProvider;

        CurveRegionFilterItemCollection
            .ObservePropertyChanged(vm => vm.RegionHeader)
            .Take(1)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(OnRegionHeaderChanged)
            .AddTo(_disposables);

        CurveRegionFilterItemCollection.ObservePropertyChanged(vm => vm.Items)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(OnCurveItemsChanged)
            .AddTo(_disposables);
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~CurveRegionFilterItemCollectionController()
    {
        Dispose(disposing: false);
    }

    public CurveRegionFilterItemCollection CurveRegionFilterItemCollection { get; } = new();

    private void OnRegionHeaderChanged(CurveRegionFilterItemCollection viewModel)
    {
        viewModel.RegionHeader.ObservePropertyChanged(vm => vm.IsSelected)
            .Where(vm => vm.IsSelected is not null && !_inItemUpdate)
            .Select(vm => vm.IsSelected!.Value)
            .Subscribe(OnCurveGroupHeaderSelectionChanged)
            .AddTo(_disposables);
    }

    private void OnCurveGroupHeaderSelectionChanged(bool isSelected)
    {
        var filterItems = FilterItems();
        _isHeaderUpdate = true;
        foreach (var curveItem in filterItems)
        {
            curveItem.IsSelected = isSelected;
        }

        _isHeaderUpdate = false;
    }

    private void OnCurveItemsChanged(CurveRegionFilterItemCollection viewModel)
    {
        // Subscriptions on the previous item list are dropped before the new list is observed, so
        // a replaced item no longer drives the header.
        _curveItemDisposables?.Dispose();
        _curveItemDisposables = new CompositeDisposable();

        var curveItems = viewModel.Items;
        curveItems.ForEach(item =>
        {
            item.ObservePropertyChanged(i => i.IsSelected)
                .Where(_ => !_isHeaderUpdate)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnCurveItemSelectionChanged())
                .AddTo(_curveItemDisposables);
            // CanSelect decides which items count in FilterItems, so a change to it can change the
            // header state even when no selection changed.
            item.ObservePropertyChanged(i => i.CanSelect)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnCurveItemSelectionChanged())
                .AddTo(_curveItemDisposables);
        });

        // Sets the header from the new list right away rather than waiting for the first item
        // change.
        OnCurveItemSelectionChanged();
    }

    private void OnCurveItemSelectionChanged()
    {
        _inItemUpdate = true;
        var filterItems = FilterItems();
        // With an empty selectable list, All is true, so the header becomes true. With 3
        // selectable items of which 2 are selected, neither All test holds, so the header becomes
        // null.
        if (filterItems.All(c => c.IsSelected))
        {
            CurveRegionFilterItemCollection.RegionHeader.IsSelected = true;
        }
        else if (filterItems.All(c => !c.IsSelected))
        {
            CurveRegionFilterItemCollection.RegionHeader.IsSelected = false;
        }
        else
        {
            CurveRegionFilterItemCollection.RegionHeader.IsSelected = null;
        }

        _inItemUpdate = false;
    }

    private List<MarketsFilterItem> FilterItems()
    {
        // Items that cannot be selected are left out of both directions of the sync, and ToList
        // gives a fixed snapshot for the loop and both All checks.
        return CurveRegionFilterItemCollection.Items.Where(i => i.CanSelect).ToList();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    private void Dispose(bool disposing)
    {
        // Repeat calls do nothing once the object is disposed.
        if (_disposed) return;

        if (disposing)
        {
            _disposables.Dispose();
            _curveItemDisposables?.Dispose();
            _curveGroupHeaderDisposable.Disposable?.Dispose();
        }

        _disposed = true;
    }
}
