/*
 * Builds the tenor premiums band header view model and attaches the change, validation and spin
 * services to it. Turning SubscribeUpdates on connects four services to business-day rows from the
 * injected data source, and turning it off disconnects them. CanUpdatePremiums and CanUndoChanges
 * are kept in step with HasChanges, HasErrors and IsBusy. The update command builds a publisher
 * tenor premium from the current rows and sends it to the server as an add or an update. The
 * header and the rows' margins stay busy until that call finishes or fails. Handlers read the
 * [Inject] properties, so those must be set before the flag or the commands fire.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.ServerUpdate;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

internal sealed class TenorPremiumsBandHeaderController : ITenorPremiumsBandHeaderController
{
    /// <summary>
    /// Holds the view-model subscriptions made in the constructor and is released on Dispose.
    /// </summary>
    private readonly CompositeDisposable _disposables = new();
    private readonly ITenorPremiumsChangedService _changedService;
    private readonly ITenorPremiumsValidationService _validationService;
    private readonly ILinkedPremiumsTextUpdateService _linkedPremiumsTextUpdateService;
    private readonly ITenorPremiumsSpinUpdateService _tenorPremiumsSpinUpdateService;
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Assigning a new server call here disposes the previous subscription, so only the latest
    /// update's callbacks run.
    /// </summary>
    private readonly SerialDisposable _serverUpdate = new();
    private readonly ILogger _log;
    /// <summary>
    /// Stops a second Dispose call from disposing the services again.
    /// </summary>
    private bool _disposed;

    public TenorPremiumsBandHeaderController(
        ITenorPremiumsChangedService changedService,
        ITenorPremiumsValidationService validationService,
        ILinkedPremiumsTextUpdateService linkedPremiumsTextUpdateService,
        ITenorPremiumsSpinUpdateService tenorPremiumsSpinUpdateService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
        _changedService = changedService;
        _validationService = validationService;
        _linkedPremiumsTextUpdateService = linkedPremiumsTextUpdateService;
        _tenorPremiumsSpinUpdateService = tenorPremiumsSpinUpdateService;
        _schedulerProvider = schedulerProvider;

        // The view model is created first because each service's AttachBandInfo receives it.
        ViewModel = new TenorPremiumsBandHeader(this);
        _changedService.AttachBandInfo(ViewModel);
        _validationService.AttachBandInfo(ViewModel);
        _tenorPremiumsSpinUpdateService.AttachBandInfo(ViewModel);

        ViewModel.UndoCommand = new DelegateCommand(OnUndoCommand);
        ViewModel.UpdatePremiumsCommand = new DelegateCommand(OnUpdatePremiumsCommand);

        // This subscription and the next split one property: true subscribes the services and
        // false unsubscribes them.
        ViewModel.ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => vm.SubscribeUpdates)
            .Subscribe(_ => OnSubscribeUpdates())
            .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => !vm.SubscribeUpdates)
            .Subscribe(_ => OnUnsubscribeUpdates())
            .AddTo(_disposables);

        // For example, HasChanges true and HasErrors false enable the update; any error disables
        // it.
        ViewModel.ObservePropertiesChanged(vm => vm.HasChanges, vm => vm.HasErrors)
            .Subscribe(vm => vm.CanUpdatePremiums = ViewModel.HasChanges && !ViewModel.HasErrors)
            .AddTo(_disposables);

        // Undo stays disabled while a server update is running.
        ViewModel.ObservePropertiesChanged(vm => vm.HasChanges, vm => vm.IsBusy)
            .Subscribe(vm => vm.CanUndoChanges = vm.HasChanges && !vm.IsBusy)
            .AddTo(_disposables);
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~TenorPremiumsBandHeaderController()
    {
        // Finalizer path: only marks the controller disposed and leaves the services alone.
        Dispose(false);
    }

    public TenorPremiumsBandHeader ViewModel { get; }

    /// <summary>
    /// Injected after construction and null until then.
    /// </summary>
    [Inject]
    public IDailyPriceRowDataSourceService DataSourceService { get; set; } = null!;

    [Inject]
    public ITenorPremiumsUndoChangesService UndoChangesService { get; set; } = null!;

    [Inject]
    public IPublisherTenorPremiumBuilder PublisherTenorPremiumBuilder { get; set; } = null!;

    [Inject]
    public IPublisherTenorPremiumUpdateService PublisherTenorPremiumUpdateService { get; set; } = null!;
        
    [Inject]
    public IPopupNotificationService PopupNotificationService { get; set; } = null!;

    [Inject]
    public IErrorMessageDialogService ErrorMessageDialogService { get; set; } = null!;

    /// <summary>
    /// The changed and validation services each get their own connected change-set stream, while
    /// the text and spin services get the current row list.
    /// </summary>
    private void OnSubscribeUpdates()
    {
        _changedService.SubscribeUpdates(DataSourceService.ConnectBusinessDays());
        _validationService.SubscribeUpdates(DataSourceService.ConnectBusinessDays());
        _linkedPremiumsTextUpdateService.SubscribeUpdates(DataSourceService.BusinessDayRows());
        _tenorPremiumsSpinUpdateService.SubscribeUpdates(DataSourceService.BusinessDayRows());
    }

    private void OnUnsubscribeUpdates()
    {
        _changedService.UnsubscribeUpdates();
        _validationService.UnsubscribeUpdates();
        _linkedPremiumsTextUpdateService.UnsubscribeUpdates();
        _tenorPremiumsSpinUpdateService.UnsubscribeUpdates();
    }

    private void OnUndoCommand()
    {
        // Turning the flag off and on runs OnUnsubscribeUpdates and then OnSubscribeUpdates
        // through the constructor's subscriptions, with the undo done in between.
        ViewModel.SubscribeUpdates = false;
        UndoChangesService.UndoChanges(DataSourceService.BusinessDayRows());
        ViewModel.SubscribeUpdates = true;
    }

    private void OnUpdatePremiumsCommand()
    {
        var businessDayRows = DataSourceService.BusinessDayRows();
        var currentPublisherTenorPremium = ViewModel.Details().PublisherTenorPremium;
        // Captured once so the same margins are cleared from busy when the call ends.
        var tenorPremiums = businessDayRows.Select(row => row.TenorPremium).ToList();

        ViewModel.CanUpdatePremiums = false;
        SetIsBusy(ViewModel, tenorPremiums, true);
            
        var publisherTenorPremium = PublisherTenorPremiumBuilder.CreatePublisherTenorPremium(currentPublisherTenorPremium, businessDayRows);
            
        // An Id of 0 sends the premium through Add as a one-item collection, and any other Id
        // sends it through Update.
        if (publisherTenorPremium.Id == 0)
        {
            _serverUpdate.Disposable = PublisherTenorPremiumUpdateService.Add([publisherTenorPremium], _schedulerProvider.TaskPool)
                .CombineLatest(Observable.Timer(TimeSpan.FromSeconds(1), _schedulerProvider.TaskPool))                
                .Subscribe(_ => OnUpdateComplete(tenorPremiums), ex => OnUpdateError(tenorPremiums, ex));
            
            return;
        }
            
        _serverUpdate.Disposable = PublisherTenorPremiumUpdateService.Update(publisherTenorPremium, _schedulerProvider.TaskPool)
            .CombineLatest(Observable.Timer(TimeSpan.FromSeconds(1), _schedulerProvider.TaskPool))            
            .Subscribe(_ => OnUpdateComplete(tenorPremiums), ex => OnUpdateError(tenorPremiums, ex));
    }

    /// <summary>
    /// Sets the busy flag on the header and on both margins of each given row.
    /// </summary>
    private static void SetIsBusy(TenorPremiumsBandHeader bandHeader, IEnumerable<TenorPremiumViewModel> tenorPremiums, bool value)
    {
        bandHeader.IsBusy = value;

        foreach (var row in tenorPremiums)
        {
            row.BidMargin.IsBusy = value;
            row.AskMargin.IsBusy = value;
        }
    }

    private void OnUpdateComplete(IEnumerable<TenorPremiumViewModel> tenorPremiums)
    {
        _log.Info("Dated Brent Tenor Premiums Update Completed");
        SetIsBusy(ViewModel, tenorPremiums, false);
        PopupNotificationService.SendPopupNotification("Dated Brent Tenor Premiums Updated", null);
    }

    /// <summary>
    /// Clears busy as the success path does, then logs and shows the exception message in a dialog.
    /// </summary>
    private void OnUpdateError(IEnumerable<TenorPremiumViewModel> tenorPremiums, Exception ex)
    {
        _log.Error($"Dated Brent Tenor Premiums Update Failed : {ex.Message}");
        SetIsBusy(ViewModel, tenorPremiums, false);
        var args = new ErrorMessageDialogArgs("Tenor Premiums Update Failed", [ex.Message], true);
        ErrorMessageDialogService.ShowDialog(args);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Subscriptions and the four services are released only when called from Dispose(), not from
    /// the finalizer.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables.Dispose();
            _changedService.Dispose();
            _validationService.Dispose();
            _linkedPremiumsTextUpdateService.Dispose();
            _tenorPremiumsSpinUpdateService.Dispose();
        }

        _disposed = true;
    }
}
