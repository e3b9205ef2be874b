/*
 * Drives a curve publication settings screen by wiring a CurveSettingsViewModel to curve
 * definition, settings and user streams. The constructor creates the view model's commands and
 * attaches the filter and change services. Initialize then combines the streams to rebuild the
 * curve group and publisher filters and to build the grid once. After the grid exists, every
 * refresh event, paired with the current user, clears the per-refresh subscriptions, writes new
 * price, FX and tenor premium settings into the data source items and resubscribes the tracking
 * services. Bulk, undo and update actions work on those same data source items, and all
 * subscriptions are released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.CurveSettings.Services;
using Jalrenor.Gui.CurveSettings.Services.Collection;
using Jalrenor.Gui.CurveSettings.Services.DataSource;
using Jalrenor.Gui.CurveSettings.Services.Filter;
using Jalrenor.Gui.CurveSettings.Services.GridUpdate;
using Jalrenor.Gui.CurveSettings.Services.GridBuilder;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Comparers;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.CurveSettings.Controllers;

internal sealed class CurveSettingsViewModelController : ICurveSettingsViewModelController, IDisposable
{
  /// <summary>
  /// Holds the long-lived subscriptions made in Initialize and BuildCurveSettingsGrid, so Dispose
  /// can release them together.
  /// </summary>
  private readonly CompositeDisposable _disposables = new();

  private readonly ILogger _log;

  /// <summary>
  /// Assigning a new Disposable disposes the previous one, so starting another update drops the
  /// subscription to any earlier update still in flight.
  /// </summary>
  private readonly SerialDisposable _settingsUpdateDisposable = new();

  private readonly ISchedulerProvider _schedulerProvider;
  private readonly ICurveControlService _curveControlService;
  private readonly ICurvePublisherDataSource _dataSource;
  private readonly IFilterSubscriptionsService _filterSubscriptionsService;
  private readonly ICurveSettingsGridRefreshService _gridRefreshService;
  private readonly IPublisherSettingsChangedService _publisherSettingsChangedService;
  private readonly IPublisherBorderBrushService _publisherBorderBrushService;
  private readonly IIsPublishableBorderBrushService _isPublishableBorderBrushService;
  private readonly IIsTradeableBorderBrushService _isTradeableBorderBrushService;
  private readonly IPriceCurveSettingsProvider _priceCurveSettingsProvider;
  private readonly IFxCurveSettingsProvider _fxCurveSettingsProvider;
  private readonly ICurveGroupFilterProvider _curveGroupFilterProvider;
  private readonly IPublicationControlsToolBarService _publicationControlsToolBarService;

  /// <summary>
  /// _initialized makes Initialize run its setup once, so repeated InitializeCommand executions do
  /// not stack duplicate subscriptions.
  /// </summary>
  private bool _initialized, _disposed;

  public CurveSettingsViewModelController(
    ICurveControlService curveControlService,
    ICurvePublisherDataSource dataSource,
    IFilterSubscriptionsService filterSubscriptionsService,
    ICurveSettingsGridRefreshService gridRefreshService,
    IPublisherSettingsChangedService publisherSettingsChangedService,
    IPublisherBorderBrushService publisherBorderBrushService,
    IIsPublishableBorderBrushService isPublishableBorderBrushService,
    IIsTradeableBorderBrushService isTradeableBorderBrushService,
    IPriceCurveSettingsProvider priceCurveSettingsProvider,
    IFxCurveSettingsProvider fxCurveSettingsProvider,
    ICurveGroupFilterProvider curveGroupFilterProvider,
    IPublicationControlsToolBarService publicationControlsToolBarService,
    ISchedulerProvider schedulerProvider,
    ILoggerFactory loggerFactory)
  {
    _log = loggerFactory.Create(GetType().Name);
    _curveControlService = curveControlService;
    _dataSource = dataSource;
    _filterSubscriptionsService = filterSubscriptionsService;
    _gridRefreshService = gridRefreshService;
    _publisherSettingsChangedService = publisherSettingsChangedService;
    _publisherBorderBrushService = publisherBorderBrushService;
    _isPublishableBorderBrushService = isPublishableBorderBrushService;
    _isTradeableBorderBrushService = isTradeableBorderBrushService;
    _priceCurveSettingsProvider = priceCurveSettingsProvider;
    _fxCurveSettingsProvider = fxCurveSettingsProvider;
    _curveGroupFilterProvider = curveGroupFilterProvider;
    _publicationControlsToolBarService = publicationControlsToolBarService;
    _schedulerProvider = schedulerProvider;

    // Set up ViewModel
    ViewModel.CurveGroups = new List<SelectableCurveGroupItem>();
    // Publishers is an ObservableCollection that BuildPublisherFilter appends to.
    ViewModel.Publishers = new ObservableCollection<ISelectableUserItem>();
    ViewModel.ShowPublishAllPopupCommand = new DelegateCommand(() => ViewModel.ShowPublishAllPopup = true);
    ViewModel.ShowTradeAllPopupCommand = new DelegateCommand(() => ViewModel.ShowTradeAllPopup = true);
    // The four bulk commands share two handlers, and the bool argument is the value written to
    // every eligible item.
    ViewModel.PublishAllCommand = new DelegateCommand(() => OnPublishAllCommand(true));
    ViewModel.PublishNoneCommand = new DelegateCommand(() => OnPublishAllCommand(false));
    ViewModel.TradeAllCommand = new DelegateCommand(() => OnTradeAllCommand(true));
    ViewModel.TradeNoneCommand = new DelegateCommand(() => OnTradeAllCommand(false));
    ViewModel.InitializeCommand = new DelegateCommand(Initialize);
    // One item per CurveSource enum value, with All chosen as the starting selection.
    ViewModel.CurveSourceItems = Enum.GetValues<CurveSource>().Select(c => new CurveSourceItem(c)).ToList();
    ViewModel.SelectedCurveSourceItem = ViewModel.CurveSourceItems!.FirstOrDefault(i => i.CurveSource == CurveSource.All);

    // Both services are attached in the constructor, so they already hold the view model before
    // Initialize creates any streams.
    _filterSubscriptionsService.Attach(ViewModel);
    _publisherSettingsChangedService.Attach(ViewModel);
  }

  /// <summary>
  /// The property initializer runs before the constructor body, which is why the constructor can
  /// already set members on ViewModel.
  /// </summary>
  public CurveSettingsViewModel ViewModel { get; } = new();

  /// <summary>
  /// These properties are not assigned in the constructor, so the code paths that use them, such as
  /// the grid builder inside the combined grid stream, depend on their being set before those paths
  /// run.
  /// </summary>
  [Inject]
  public ICurveSettingsGridUpdateService CurveSettingsGridUpdateService { get; set; }

  [Inject]
  public IFxCurveSettingsGridUpdateService FxCurveSettingsGridUpdateService { get; set; }

  [Inject]
  public ITenorPremiumsGridUpdateService TenorPremiumsGridUpdateService { get; set; }

  [Inject]
  public ICurveSettingsUpdateService CurveSettingsUpdateService { get; set; }

  [Inject]
  public IPopupNotificationService PopupNotificationService { get; set; }

  [Inject]
  public IUndoChangesService UndoChangesService { get; set; }

  [Inject]
  public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

  [Inject]
  public ICurveSettingsGridBuilder GridBuilder { get; set; }

  /// <summary>
  /// Holds subscriptions that last for one grid refresh; OnGridRefresh resets it before adding new
  /// ones.
  /// </summary>
  [Inject]
  public ICompositeDisposableEnvelope GridRefreshSubscriptions { get; set; }

  #region Initialize

  private void Initialize()
  {
    if (_initialized)
      return;

    // The busy state stays on until BuildCurveSettingsGrid has created the data source and its
    // refresh subscription.
    ViewModel.IsBusy = true;
    ViewModel.BusyText = "Loading Curve Definitions...";
    // Each change of HasChanges locks or unlocks filter editing and updates the toolbar through
    // OnHasChanged.
    ViewModel.ObservePropertyChanged(vm => vm.HasChanges)
      .Subscribe(vm => OnHasChanged(vm.HasChanges)).AddTo(_disposables);

    _publicationControlsToolBarService.UndoPublicationControlChanges.Subscribe(_ => OnUndoChanges())
      .AddTo(_disposables);
    _publicationControlsToolBarService.UpdatePublicationControlChanges.Subscribe(_ => OnUpdateCommand())
      .AddTo(_disposables);

    // StartWith pushes the current view model at once, so the curve source filter gets the initial
    // All selection without waiting for a user change.
    ViewModel.ObservePropertyChanged(vm => vm.SelectedCurveSourceItem)
      .StartWith(ViewModel)
      .Subscribe(vm =>
      {
        var selectedSource = vm.SelectedCurveSourceItem.Description;
        _filterSubscriptionsService.CurveSourceFilter.Set(vm.SelectedCurveSourceItem.CurveSource, selectedSource);
      }).AddTo(_disposables);

    // Each helper returns a new filtered observable, so every combination subscribes to its
    // sources separately.
    SubscribeBuildCurveGroupFilter(
        PriceCurveDefinitions(),
        FxCurveDefinitions(),
        FxCurveGroup())
      .AddTo(_disposables);

    SubscribeBuildPublisherFilter(
        PriceCurveSettings(),
        FxCurveSettings(),
        Users(),
        CurrentUser())
      .AddTo(_disposables);

    SubscribeBuildCurveSettingsGrid(
        PriceCurveSettings(),
        FxCurveSettings(),
        PriceCurveDefinitions(),
        FxCurveDefinitions(),
        MonthlyCurveDefinitions(),
        DailyCurveDefinitions(),
        FxCurveGroup(),
        CurrentUser())
      .AddTo(_disposables);

    // The flag is set only after all subscriptions exist; if one of them throws earlier, a later
    // Initialize call will run the setup again.
    _initialized = true;
  }

  /// <summary>
  /// Null users are dropped, so any combination using this stream waits until a real user arrives.
  /// </summary>
  private IObservable<User> CurrentUser() => _curveControlService.CurrentUser.Where(u => u != null);

  /// <summary>
  /// Null and empty lists are both dropped, so the publisher filter is not built from an empty user
  /// list.
  /// </summary>
  private IObservable<List<User>> Users() => _curveControlService.Users.Where(u => u != null && u.Count > 0);

  /// <summary>
  /// The provider's keyed collection is reduced to a list of its values.
  /// </summary>
  private IObservable<List<PriceCurveSetting>> PriceCurveSettings() => _priceCurveSettingsProvider.PriceCurveSettings
    .Where(settings => settings != null)
    .Select(kvp => kvp.Values.ToList());

  private IObservable<IList<FxCurveSetting>> FxCurveSettings() => _fxCurveSettingsProvider.FxCurveSettings
    .Where(settings => settings != null);

  private IObservable<IList<PriceCurveDefinition>> PriceCurveDefinitions() => _curveControlService
    .PriceCurveDefinitions
    .Where(pcd => pcd != null);

  /// <summary>
  /// Keeps only definitions whose QuoteCurrencyId is 1. The resulting list can be empty, and an
  /// empty list still flows downstream.
  /// </summary>
  private IObservable<List<FxCurveDefinition>> FxCurveDefinitions() => _curveControlService
    .FxCurveDefinitions
    .Where(fxDefinitions => fxDefinitions != null)
    .Select(fxDefinitions => fxDefinitions.Where(fx => fx.QuoteCurrencyId == 1)
      .ToList());

  private IObservable<IList<ManualCurveDefinition<MonthlyTenor>>> MonthlyCurveDefinitions() =>
    _curveControlService
      .ManualCurveDefinitions
      .Where(mcd => mcd != null);

  private IObservable<IList<ManualCurveDefinition<DailyTenor>>> DailyCurveDefinitions() =>
    _curveControlService
      .DailyOverrides
      .Where(d => d != null);

  /// <summary>
  /// Takes the first group for which IsFx holds, then completes after one match. CombineLatest
  /// keeps that last value, so other sources can still emit later.
  /// </summary>
  private IObservable<CurveGroup> FxCurveGroup() => _curveControlService.CurveGroups
    .Where(cg => cg != null)
    .Select(cg => cg.Find(c => c.IsFx()))
    .Where(fx => fx != null)
    .Take(1);

  private IDisposable SubscribeBuildCurveGroupFilter(
    IObservable<IList<PriceCurveDefinition>> priceCurveDefinitions,
    IObservable<IList<FxCurveDefinition>> fxCurveDefinitions,
    IObservable<CurveGroup> fxCurveGroup)
  {
    // CombineLatest emits only after all three sources have produced a value, then again whenever
    // any of them emits. There is no ObserveOn here, so the filter is rebuilt on whichever thread
    // the emitting source uses.
    return System.Reactive.Linq.Observable.CombineLatest(
        priceCurveDefinitions,
        fxCurveDefinitions,
        fxCurveGroup,
        (price, fx, cg) => new { PriceCurveDefinitions = price, FxCurveDefinitions = fx, FxCurveGroup = cg })
      .Subscribe(v => BuildCurveGroupFilter(v.PriceCurveDefinitions, v.FxCurveDefinitions, v.FxCurveGroup));
  }

  private IDisposable SubscribeBuildPublisherFilter(
    IObservable<List<PriceCurveSetting>> priceCurveSettings,
    IObservable<IEnumerable<FxCurveSetting>> fxCurveSettings,
    IObservable<IList<User>> users,
    IObservable<User> currentUser
  )
  {
    // ObserveOn moves BuildPublisherFilter onto the dispatcher, which is where
    // ViewModel.Publishers gets its items added.
    return System.Reactive.Linq.Observable.CombineLatest(
        priceCurveSettings,
        fxCurveSettings,
        users,
        currentUser,
        (price, fx, u, cu) => new { PriceCurveSettings = price, FxCurveSettings = fx, Users = u, CurrentUser = cu })
      .ObserveOn(_schedulerProvider.Dispatcher)
      .Subscribe(o => BuildPublisherFilter(o.PriceCurveSettings, o.FxCurveSettings, o.Users, o.CurrentUser));
  }

  private IDisposable SubscribeBuildCurveSettingsGrid(
    IObservable<List<PriceCurveSetting>> priceCurveSettings,
    IObservable<IList<FxCurveSetting>> fxCurveSettings,
    IObservable<IList<PriceCurveDefinition>> priceCurveDefinitions,
    IObservable<List<FxCurveDefinition>> fxCurveDefinitions,
    IObservable<IList<ManualCurveDefinition<MonthlyTenor>>> monthlyCurveDefinitions,
    IObservable<IList<ManualCurveDefinition<DailyTenor>>> dailyCurveDefinitions,
    IObservable<CurveGroup> fxCurveGroup,
    IObservable<User> currentUser)
  {
    // Take(1) builds the grid from the first complete set of eight values only. Later settings
    // changes reach the grid through the refresh service instead. The selector, which calls
    // GridBuilder, runs before ObserveOn and so runs on the emitting thread.
    return System.Reactive.Linq.Observable.CombineLatest(
        priceCurveSettings,
        fxCurveSettings,
        priceCurveDefinitions,
        monthlyCurveDefinitions,
        dailyCurveDefinitions,
        fxCurveDefinitions,
        fxCurveGroup,
        currentUser,
        (pcs, fxs, pcds, mcds, dcds, fxdefs, cg, user) =>
        {
          // Curve admins get every price setting; other users get only visible ones. For example,
          // 10 settings of which 3 are hidden give a non-admin 7 rows.
          var managedAndWhitelisted = user.IsCurveAdmin() ? pcs : pcs.Where(s => s.IsVisible).ToList();

          return GridBuilder.GetCurvePublishers(managedAndWhitelisted, fxs, pcds, mcds, dcds, fxdefs, cg);
        })
      .Take(1)
      .ObserveOn(_schedulerProvider.Dispatcher)
      .Subscribe(BuildCurveSettingsGrid);
  }

  private void BuildCurveGroupFilter(
    IList<PriceCurveDefinition> priceCurveDefinitions,
    IList<FxCurveDefinition> fxCurveDefinitions,
    CurveGroup fxCurveGroup)
  {
    // Collects the ids of groups already selected, so a rebuild driven by new definitions keeps
    // the user's selection.
    var selectedCurveGroupIds = ViewModel.CurveGroups != null
      ? ViewModel.CurveGroups
        .Where(item => item.IsSelected)
        .Select(item => item.Id)
        .ToList()
      : new List<int>();

    var curveGroups = _curveGroupFilterProvider
      .GetCurveGroups(priceCurveDefinitions, fxCurveDefinitions, selectedCurveGroupIds, fxCurveGroup);

    // AllCurveGroupsSelected is set only while it is still unset and every group is selected.
    // TrueForAll returns true for an empty list, so no groups also counts as all selected.
    if (!ViewModel.AllCurveGroupsSelected.HasValue && curveGroups.TrueForAll(cg => cg.IsSelected))
      ViewModel.AllCurveGroupsSelected = true;

    // Assigning a new list, rather than editing the old one, lets the filter refresh below see the
    // whole set.
    ViewModel.CurveGroups = curveGroups;

    _filterSubscriptionsService.CurveGroupFilter.RefreshFilterItems(ViewModel, ViewModel.CurveGroups);
    _log.Info($"Updated Curve Groups - [{ViewModel.CurveGroups.Count}]");
  }

  private void BuildPublisherFilter(
    IEnumerable<PriceCurveSetting> priceCurveSettings,
    IEnumerable<FxCurveSetting> fxCurveSettings,
    IList<User> users,
    User currentUser)
  {
    var fxPublisherIds = fxCurveSettings.Select(f => f.PublisherId);

    // Union yields each publisher id once. For example, price ids {1, 2} and FX ids {2, 3} give
    // {1, 2, 3}.
    var priceAndFxPublisherIds =
      priceCurveSettings.Select(p => p.PublisherId)
        .Union(fxPublisherIds)
        .Distinct()
        .ToList();

    var publishers =
      _filterSubscriptionsService.PublisherFilter
        .GetPublishers(priceAndFxPublisherIds, users, currentUser);

    _log.Info($"Added new Publishers - [{publishers.Count}]");

    // The publishers found are appended to the existing collection; it is not cleared first.
    ViewModel.Publishers.AddRange(publishers);
  }

  private void BuildCurveSettingsGrid(IList<CurvePublisherViewModel> curvePublishers)
  {
    // The data source built from the publisher view models is the one that all later refresh,
    // bulk, undo and update code reads through Items() and Connect().
    ViewModel.CurvePublishers = _dataSource.InitializeDataSource(curvePublishers);
    _log.Info($"Initialized Curve Publishers [{curvePublishers.Count}]");

    // The comparer lets a user emission through only when it differs from the previous one, as
    // UserPermissionsComparer judges it.
    var usersSequence = _curveControlService.CurrentUser
      .Where(u => u != null)
      .DistinctUntilChanged(new UserPermissionsComparer());

    _log.Info($"OnCurveSettingsGrid : CurvePublisherViewModels [{curvePublishers.Count}]");
    // Each refresh is paired with the latest user, and a user emission that passes the comparer
    // replays the most recent refresh args. This subscription goes into _disposables and so lasts
    // until Dispose.
    _gridRefreshService.CurveSettingsGridRefresh()
      .CombineLatest(usersSequence, (args, user) => new { RefreshArgs = args, User = user })
      .ObserveOn(_schedulerProvider.Dispatcher)
      .Subscribe(value => OnGridRefresh(value.RefreshArgs, value.User))
      .AddTo(_disposables);
    ViewModel.IsBusy = false;
  }

  private void OnGridRefresh(CurveSettingsGridRefreshArgs args, User user)
  {
    // Everything from the previous refresh is torn down first, so the updates written below are
    // applied while the change and border brush services are not subscribed.
    GridRefreshSubscriptions.ResetSubscriptions();
    _publisherSettingsChangedService.UnsubscribeUpdates();
    _publisherBorderBrushService.UnsubscribeUpdates();
    _isPublishableBorderBrushService.UnsubscribeUpdates();
    _isTradeableBorderBrushService.UnsubscribeUpdates();

    _log.Info(
      $"OnGridRefresh : CurveSettings [{args.PriceCurveSettings?.Count}], " +
      $"FxCurveSettings [{args.FxCurveSettings?.Count}], " +
      $"TenorPremiums [{args.PublisherTenorPremiums?.Count}]");

    // A null collection means this refresh carries nothing for that kind of setting, so that
    // update is skipped.
    if (args.PriceCurveSettings != null)
      CurveSettingsGridUpdateService.UpdateCurveSettings(
        _dataSource.Items().ToList(),
        args.PriceCurveSettings,
        user);

    if (args.FxCurveSettings != null)
      FxCurveSettingsGridUpdateService.UpdateFxCurveSettings(
        _dataSource.Items().ToList(),
        args.FxCurveSettings,
        user);

    if (args.PublisherTenorPremiums != null)
      TenorPremiumsGridUpdateService.UpdateTenorPremiums(
        _dataSource.Items().ToList(),
        args.PublisherTenorPremiums,
        user.Id);

    // Each service gets its own Connect() stream and resumes tracking only after all updates have
    // been written.
    _publisherSettingsChangedService.SubscribeUpdates(_dataSource.Connect());
    _publisherBorderBrushService.SubscribeUpdates(_dataSource.Connect());
    _isPublishableBorderBrushService.SubscribeUpdates(_dataSource.Connect());
    _isTradeableBorderBrushService.SubscribeUpdates(_dataSource.Connect());
    // The filter subscription is stored in GridRefreshSubscriptions, so the next refresh disposes
    // it through ResetSubscriptions.
    GridRefreshSubscriptions.AddSubscription(_filterSubscriptionsService.SubscribeFilters(_dataSource.Items()));
    // Only curve admins can see the IsVisible setting, and this is re-evaluated on each refresh
    // for the paired user.
    ViewModel.CanSeeIsVisible = user.IsCurveAdmin();
  }

  #endregion

  #region Bulk Commands

  private void OnPublishAllCommand(bool value)
  {
    // The confirmation popup is closed before the values are written.
    ViewModel.ShowPublishAllPopup = false;
    // Only items that are in the current filter and editable are changed; other items keep their
    // value.
    foreach (var item in _dataSource.Items().Where(i => i.IsInFilter && i.CanEditIsPublishable))
    {
      item.IsPublishable = value;
    }
  }

  private void OnTradeAllCommand(bool value)
  {
    ViewModel.ShowTradeAllPopup = false;
    foreach (var item in _dataSource.Items().Where(i => i.IsInFilter && i.CanEditIsTradeable))
    {
      item.IsTradeable = value;
    }
  }

  #endregion

  private void OnUndoChanges()
  {
    // Only items marked HasChanged go to the undo service, together with the current user id and a
    // snapshot list of users.
    var changes = _dataSource.Items().Where(i => i.HasChanged).ToList();
    UndoChangesService.UndoChanges(changes, _curveControlService.CurrentUserSnapshot.Id,
      _curveControlService.GetUsersSnapshot().ToList());

    // Clearing HasChanges sets off the subscription made in Initialize, which unlocks filter
    // editing and updates the toolbar.
    ViewModel.HasChanges = false;
  }

  private void OnHasChanged(bool value)
  {
    // Filter editing is locked while unsaved changes exist.
    ViewModel.CanEditFilter = !value;
    _publicationControlsToolBarService.SetHasChanges(value);
  }

  #region Update

  private void OnUpdateCommand()
  {
    var updatedSettings = _dataSource.Items().Where(i => i.HasChanged).ToList();
    // With nothing changed, no busy state is shown and no update is sent.
    if (updatedSettings.Count == 0)
      return;

    ViewModel.IsBusy = true;
    _log.Info("Updating Price Curve Settings...");
    // The update runs on the task pool scheduler. Both the completion handler and the error
    // handler clear IsBusy.
    _settingsUpdateDisposable.Disposable = CurveSettingsUpdateService
      .Update(updatedSettings, _schedulerProvider.TaskPool)
      .Subscribe(OnCurveSettingsUpdateCompleted, OnCurveSettingsUpdateError);
  }

  private void OnCurveSettingsUpdateCompleted(AdminApiActionCompleted actionCompleted)
  {
    // When there are no warnings, a popup notification is shown; otherwise the warning message
    // goes to an error dialog.
    if (actionCompleted.CompletedWithWarnings == false)
    {
      _log.Info("Price Curve Settings Update Completed");
      PopupNotificationService.SendPopupNotification("Curve Publication Settings Updated", null);
    }
    else
    {
      _log.Info("Price Curve Settings Update Completed with Warning : " + actionCompleted.WarningMessage);
      ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs(
        "Price Curve Updated with Warning(s)", actionCompleted.WarningMessage, true));
    }

    ViewModel.IsBusy = false;
  }

  private void OnCurveSettingsUpdateError(Exception ex)
  {
    // Gives one message, or two when there is an inner exception. For example, a wrapped failure
    // yields the outer message and then the inner one; deeper inner exceptions are not included.
    string[] exceptionMessages = ex.InnerException != null
      ? [ex.Message, ex.InnerException.Message]
      : [ex.Message];
    ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs("Price Curve Settings Error", exceptionMessages, true));

    ViewModel.IsBusy = false;
  }
  #endregion

  #region IDisposable

  [ExcludeFromCodeCoverage]
  ~CurveSettingsViewModelController()
  {
    // The finalizer passes false, so it only marks the object disposed and never touches the
    // managed subscriptions or services.
    Dispose(false);
  }

  public void Dispose()
  {
    // Finalization is suppressed first, since Dispose(true) releases everything the finalizer
    // would otherwise handle.
    GC.SuppressFinalize(this);
    Dispose(true);
  }

  private void Dispose(bool disposing)
  {
    // Repeated Dispose calls do nothing after the first.
    if (_disposed)
      return;

    if (disposing)
    {
      _disposables.Dispose();
      _settingsUpdateDisposable.Dispose();
      // The controller also disposes these four services and the injected subscription envelope,
      // so their lifetime ends with the controller's.
      _publisherSettingsChangedService.Dispose();
      _publisherBorderBrushService.Dispose();
      _isPublishableBorderBrushService.Dispose();
      _isTradeableBorderBrushService.Dispose();
      GridRefreshSubscriptions.Dispose();
    }

    _disposed = true;
  }
  #endregion
}
