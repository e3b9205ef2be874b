/*
 * Drives the markets filter dialog. Initialize subscribes to user market updates, turns each
 * update into curve group regions and loads them into the data source, then tracks every filter
 * item's selection to enable the apply and cancel commands. Each item keeps an OriginalIsSelected
 * snapshot: apply copies the current selection into it and raises the manual filter change, cancel
 * restores from it, and both close the dialog. Initialize must run before applying, since it
 * stores the filter change service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;
using DynamicData;
using Prism.Commands;

namespace Jalrenor.Gui.Markets.Common.Controllers;

public sealed class MarketsFilterViewModelController : IMarketsFilterViewModelController
{
    /// <summary>
    /// Created at field initialization so the constructor can attach both commands to it.
    /// </summary>
    public MarketsFilterViewModel ViewModel { get; } = new();
    public ICurveGroupRegionsDataSource DataSource
    {
        get => _dataSource;
    }

    private readonly ICurveGroupRegionsDataSource _dataSource;
    private IManualFilterChangedService _manualFilterChangedService;

    private readonly ICurveGroupRegionCollectionBuilder _curveGroupRegionCollectionBuilder;
    private readonly ISchedulerProvider _schedulerProvider;

    /// <summary>
    /// Read by the command CanExecute delegates and set only in RefreshCommands, so both commands
    /// start disabled.
    /// </summary>
    private bool _canApplyChanges;
    private bool _canCancelChanges;
    private bool _disposed;

    private readonly CompositeDisposable _disposables            = [];
    /// <summary>
    /// Holds only the current item pipeline subscription. Assigning a new one disposes the old one,
    /// so repeated market updates don't stack subscriptions.
    /// </summary>
    private readonly SerialDisposable    _dataSourceDisposable   = new();

    public MarketsFilterViewModelController(
        ICurveGroupRegionsDataSource      dataSource,
        ICurveGroupRegionCollectionBuilder curveGroupRegionCollectionBuilder,
        ISchedulerProvider                 schedulerProvider)

    {
        _dataSource                    = dataSource;
        _curveGroupRegionCollectionBuilder = curveGroupRegionCollectionBuilder;
        _schedulerProvider                 = schedulerProvider;

        ViewModel.ApplyFilterChangesCommand = new DelegateCommand(
            OnApplyChanges,
            () => _canApplyChanges);

        ViewModel.CancelColumnFilterChangesCommand = new DelegateCommand(
            OnCancelChanges,
            () => _canCancelChanges);
    }

    public void Initialize(
        IUserMarketsWithSettingsService userMarketsWithSettingsService,
        IManualFilterChangedService manualFilterChangedService)
    {
        // Only the markets service is null-checked here. The filter change service is just stored
        // and first used by OnApplyChanges.
        ArgumentNullException.ThrowIfNull(userMarketsWithSettingsService, nameof(userMarketsWithSettingsService));

        _manualFilterChangedService = manualFilterChangedService;

        // Null market lists are skipped, and handling is moved to the dispatcher because
        // OnUserMarkets writes view model state.
        userMarketsWithSettingsService
            .UserMarkets
            .Where(m => m != null)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(OnUserMarkets)
            .AddTo(_disposables);

        ViewModel
            .ToolBar
            .ObservePropertyChanged(tb => tb.ShowMarketsFilter)
            .Subscribe(tb => OnShowMarketsFilter(tb.ShowMarketsFilter))
            .AddTo(_disposables);
    }

    private void OnUserMarkets(IEnumerable<UserMarket> userMarkets)
    {
        var curveGroupRegions = _curveGroupRegionCollectionBuilder.GetCurveGroupRegions(userMarkets);

        // The first update creates the bound collection. Later updates refresh items inside the
        // existing data source, so the view model keeps the same collection.
        if (ViewModel.CurveGroupRegions == null)
        {
            ViewModel.CurveGroupRegions = _dataSource.InitializeDataSource(curveGroupRegions);
        }
        else
        {
            _dataSource.RefreshItems(curveGroupRegions);
        }

        var dataSourceItems = _dataSource
                              .GetMarketsFilterItems()
                              .ToList();

        // Records the loaded selection as the baseline that cancel restores.
        dataSourceItems.ForEach(i => i.OriginalIsSelected = i.IsSelected);

        // Flattens each curve group's region filters into their items and re-emits when IsSelected
        // or CanSelect changes. It is throttled to 50 ms on the task pool scheduler, so a burst of
        // toggles yields one command refresh.
        _dataSourceDisposable.Disposable = _dataSource.Connect()
                                                      .TransformMany(
                                                           cg => cg.CurveRegionFilters.SelectMany(r => r.Items))
                                                      .AutoRefresh(i => i.IsSelected)
                                                      .AutoRefresh(i => i.CanSelect)
                                                      .ToCollection()
                                                      .Throttle(TimeSpan.FromMilliseconds(50), _schedulerProvider.TaskPool)
                                                      .Subscribe(RefreshCommands);

        // Opens the dialog when no selectable item is selected. An empty market list therefore
        // sets the flag to true, because Exists on an empty list is false.
        ViewModel.ToolBar.ShowMarketsFilter = !dataSourceItems.Exists(i => i.IsSelected && i.CanSelect);
    }

    private void OnApplyChanges()
    {
        // Materialized first, so every item's snapshot is updated before the change notification
        // is raised.
        var allItems = _dataSource.GetMarketsFilterItems().ToList();

        allItems.ForEach(i => i.OriginalIsSelected = i.IsSelected);

        _manualFilterChangedService.RaiseFilterChanged();

        ViewModel.ToolBar.ShowMarketsFilter = false;
    }

    private void OnCancelChanges()
    {
        // Restoring IsSelected re-triggers the pipeline above, which re-evaluates both commands.
        foreach (var item in _dataSource.GetMarketsFilterItems())
        {
            item.IsSelected = item.OriginalIsSelected;
        }

        ViewModel.ToolBar.ShowMarketsFilter = false;
    }
        
    private void OnShowMarketsFilter(bool value)
    {
        ViewModel.ShowDialog = value;

        // Hiding the dialog, or having no items loaded yet, leaves the commands as they are.
        if (ViewModel.ShowDialog != true ||
            _dataSource.Items() == null)
        {
            return;
        }

        var items = _dataSource.GetMarketsFilterItems();

        RefreshCommands(items);
    }

    private void RefreshCommands(IEnumerable<MarketsFilterItem> filterItems)
    {
        // Only selectable items count. Example: two selectable items that are now unselected, one
        // of which was originally selected, enable cancel and disable apply.
        var items = filterItems.Where(i => i.CanSelect).ToList();

        _canCancelChanges = items.Exists(i => i.OriginalIsSelected);
        ViewModel.CancelColumnFilterChangesCommand.RaiseCanExecuteChanged();

        _canApplyChanges = items.Exists(i => i.IsSelected);
        ViewModel.ApplyFilterChangesCommand.RaiseCanExecuteChanged();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    [ExcludeFromCodeCoverage]
    ~MarketsFilterViewModelController()
    {
        Dispose(false);
    }

    private void Dispose(bool disposing)
    {
        // Makes a repeated Dispose, or the finalizer after Dispose, a no-op.
        if (_disposed)
        {
            return;
        }

        // Subscriptions and the owned data source are released only on an explicit Dispose, never
        // from the finalizer.
        if (disposing)
        {
            _disposables.Dispose();
            _dataSourceDisposable.Dispose();
            _dataSource.Dispose();
        }

        _disposed = true;
    }
}
