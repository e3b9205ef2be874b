/*
 * Enables the indicative pricing toggle only while the current user publishes some price or FX
 * curve and no update is running. Every change of IsLivePricing becomes one bulk settings update.
 * Switching off caches the user's tradeable curves, and each toggle resends copies of the cached
 * settings carrying the new value. Completion and error handlers clear the busy flag and report
 * through the injected popup and dialog services.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.ViewModels;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Unit = System.Reactive.Unit;

namespace Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.Controllers;

public interface IIndicativePricingViewModelController : IDisposable
{
    IndicativePricingViewModel ViewModel { get; }
}

internal sealed class IndicativePricingViewModelController : IIndicativePricingViewModelController
{
    private readonly ICurveControlService _curveControlService;
    private readonly IPriceCurveSettingsUpdateService _priceCurveSettingsUpdateService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;

    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    private bool _isPublisher;
    /// <summary>
    /// Set for the length of one settings update, so the toggle stays disabled until the update
    /// completes or fails.
    /// </summary>
    private bool _isBusy;
    private bool _disposed;
    /// <summary>
    /// Tradeable curves owned by the user, captured when live pricing is switched off; they stay
    /// empty until the first switch-off, so an update made earlier sends no settings.
    /// </summary>
    private List<PriceCurveSetting> _livePriceCurves = new List<PriceCurveSetting>();
    private List<FxCurveSetting> _liveFxCurves = new List<FxCurveSetting>();
    
    public IndicativePricingViewModel ViewModel { get; } = new IndicativePricingViewModel();

    public IndicativePricingViewModelController(ICurveControlService curveControlService,
        IPriceCurveSettingsProvider priceCurveSettingsProvider,
        IFxCurveSettingsProvider fxCurveSettingsProvider,
        IPriceCurveSettingsUpdateService priceCurveSettingsUpdateService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
        _curveControlService = curveControlService;
        _priceCurveSettingsUpdateService = priceCurveSettingsUpdateService;
        _schedulerProvider = schedulerProvider;

        // how do I know if we're a publisher ?
        var currentUser = curveControlService.CurrentUser.Where(user => user != null).Take(1);
        var priceSettings = priceCurveSettingsProvider.PriceCurveSettings.Where(settings => settings != null).Select(kvp => kvp.Values);
        var fxSettings = fxCurveSettingsProvider.FxCurveSettings.Where(settings => settings != null);

        // CombineLatest emits only after all three sources have produced a value, then recomputes
        // on every later price or FX settings change against the first non-null user taken above.
        priceSettings.CombineLatest(fxSettings, currentUser, (price, fx, user) => 
            {
                return price.Any(s => s.PublisherId == user.Id) || 
                       fx.Any(s => s.PublisherId == user.Id);
            })
            .Subscribe(OnIsPublisher)
            .AddTo(_disposables);

        // Set before the subscription below is made, so that subscription is not yet in place to
        // see this assignment.
        ViewModel.IsLivePricing = true;
        ViewModel.ObservePropertyChanged(vm => vm.IsLivePricing)
            .Select(vm => vm.IsLivePricing)
            .Subscribe(OnLivePricingChanged)
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~IndicativePricingViewModelController()
    {
        Dispose(false);
    }

    /// <summary>
    /// Filled by property injection after construction; the completion and error handlers call
    /// these services, so they must be set before an update finishes.
    /// </summary>
    [Inject]
    public IPopupNotificationService PopupNotificationService { get; set; }

    [Inject]
    public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

    private void OnIsPublisher(bool isPublisher)
    {
        _isPublisher = isPublisher;
        UpdateIsEnabled();
    }

    private void UpdateIsEnabled()
    {
        ViewModel.IsEnabled = _isPublisher && !_isBusy;
    }

    private void OnLivePricingChanged(bool isLivePricing)
    {
        // don't let any other changes happen, while we are updating all the config, its just simpler that way
        _isBusy = true;
        UpdateIsEnabled();

        if (!isLivePricing)
        {
            // The snapshot is refreshed only when switching off, keeping curves that belong to the
            // current user and are tradeable; switching on reuses this cache.
            _livePriceCurves = _curveControlService.GetPriceCurveSettingsSnapshot()
                .Where(s => s.PublisherId == _curveControlService.CurrentUserSnapshot.Id && s.IsTradeable)
                .ToList();

            _liveFxCurves = _curveControlService.GetFxCurveSettingsSnapshot()
                .Where(s => s.PublisherId == _curveControlService.CurrentUserSnapshot.Id && s.IsTradeable)
                .ToList();
        }

        // Apply UI changes to cached prices
        var newPriceSettings = _livePriceCurves.Select(s => new PriceCurveSetting(s.PriceCurveDefinitionId, s.PublisherId,
                s.IsPublishable,
                isLivePricing, s.IsVisible, s.UseInactivityTimeout, s.IsExternallySourced,
                s.ExternallySourcedInactivityTimeoutMinutes, s.ParentCurveDefinitionId,
                EntityStatus.Unchanged))
            .ToList();

        // Both lists copy every field of the cached settings except one argument, which takes
        // isLivePricing, and mark each entry as unchanged.
        var newFxSettings = _liveFxCurves.Select(s => new FxCurveSetting(s.FxCurveDefinitionId, s.PublisherId,
                s.SpreadMultiplier,
                s.IsPublishable,
                isLivePricing,
                EntityStatus.Unchanged))
            .ToList();

        // The update runs on the task pool and is observed on the dispatcher, so the handlers
        // touch the view model on the UI thread; each toggle adds one more subscription to the
        // composite until disposal.
        _priceCurveSettingsUpdateService.UpdateSettings(_schedulerProvider.TaskPool, newPriceSettings, newFxSettings, null)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(
                _ => { },
                OnUpdateError,
                OnUpdateComplete
            ).AddTo(_disposables);
    }

    private void OnUpdateComplete()
    {
        _log.Info("User Price Settings Updated");

        _isBusy = false;
        UpdateIsEnabled();
        PopupNotificationService.SendPopupNotification("User Price Settings Updated", null);
    }

    private void OnUpdateError(Exception ex)
    {
        _log.Info("User Price Settings Update  Failed : " + ex.Message);
        _isBusy = false;
        UpdateIsEnabled();
        var args = new ErrorMessageDialogArgs("User Prices Settings Update Error", ex.Message, true);
        ErrorMessageDialogService.ShowDialog(args);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// Subscriptions are released only on an explicit Dispose; the finalizer path just marks the
    /// object disposed, and a repeat call does nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
            _disposables.Dispose();

        _disposed = true;
    }
}
