/*
 * Drives the header of a manual curve band by merging error, change and error-text state from the
 * manual overrides band and the EFP band into the header view model, and sends the daily curve to
 * the server when the update command runs. Setting the view model's SubscribeUpdates to true
 * builds these merged subscriptions afresh, and setting it to false releases them, so the header
 * tracks the bands only while updates are subscribed. The update command marks both bands and
 * every business-day row busy and builds a daily curve definition from those rows. When the
 * request succeeds or fails, the busy flags are cleared again.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.ServerUpdate;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

internal sealed class ManualCurveBandHeaderController : IManualCurveBandHeaderController
{
    /// <summary>
    /// Holds the two constructor subscriptions that react to SubscribeUpdates; they live as long as
    /// the controller.
    /// </summary>
    private readonly CompositeDisposable   _subscribeUpdates = new();
    /// <summary>
    /// Holds the running server update; assigning a new update disposes the previous subscription,
    /// so only the latest request reports back.
    /// </summary>
    private readonly SerialDisposable      _serverUpdate     = new();
    private readonly ISchedulerProvider    _schedulerProvider;
    private readonly ILogger               _log;
    /// <summary>
    /// Band-tracking subscriptions, rebuilt each time SubscribeUpdates switches to true; null until
    /// the first switch.
    /// </summary>
    private          CompositeDisposable   _disposables;
    private          bool                  _disposed;

    public ManualCurveBandHeaderController(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _log                  = loggerFactory.Create(GetType().Name);
        _schedulerProvider    = schedulerProvider;
        // The view model receives this controller and its update command before any subscription
        // is wired to it.
        ViewModel             = new(this) { UpdateCurveCommand = new DelegateCommand(OnUpdateCurveCommand) };

        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => vm.SubscribeUpdates)
            .Subscribe(_ => OnSubscribeUpdates())
            .AddTo(_subscribeUpdates);

        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => !vm.SubscribeUpdates)
            .Subscribe(_ => OnUnsubscribeUpdates())
            .AddTo(_subscribeUpdates);
    }


    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~ManualCurveBandHeaderController()
    {
        // The finalizer path passes false, so managed subscriptions are left alone and only the
        // disposed flag is set.
        Dispose(false);
    }

    public ManualCurveBandHeader ViewModel { get; }
    [Inject] public IDailyPriceRowDataSourceService            DataSourceService                    { get; set; }
    [Inject] public IDerivedCurveDefinitionUpdateService       DerivedCurveDefinitionUpdateService  { get; set; }
    [Inject] public IDerivedCurveDefinitionBuilder             DerivedCurveDefinitionBuilder        { get; set; }
    [Inject] public IPopupNotificationService                  PopupNotificationService             { get; set; }
    [Inject] public IErrorMessageDialogService                 ErrorMessageDialogService            { get; set; }

    private void OnSubscribeUpdates()
    {
        // Disposing the previous set first stops a repeated switch to true from leaving duplicate
        // subscriptions that would write the header twice.
        _disposables?.Dispose();
        _disposables = new();

        // StartWith pushes the band itself as a first value, so each stream yields the current
        // flag at once and CombineLatest can emit before any property changes.
        var priceErrors = ViewModel.ManualOverridesBand
                                   .ObservePropertyChanged(vm => vm.HasErrors)
                                   .StartWith(ViewModel.ManualOverridesBand)
                                   .Select(vm => vm.HasErrors);
        var efpErrors = ViewModel.EfpBand
                                 .ObservePropertiesChanged(vm => vm.HasErrors)
                                 .StartWith(ViewModel.EfpBand)
                                 .Select(vm => vm.HasErrors);

        var priceChanges = ViewModel.ManualOverridesBand
                                    .ObservePropertyChanged(vm => vm.HasChanges)
                                    .StartWith(ViewModel.ManualOverridesBand)
                                    .Select(vm => vm.HasChanges);
        var efpChanges = ViewModel.EfpBand
                                  .ObservePropertiesChanged(vm => vm.HasChanges)
                                  .StartWith(ViewModel.EfpBand)
                                  .Select(vm => vm.HasChanges);

        priceErrors
            .CombineLatest(efpErrors, (p, efp) => p || efp)
            .Subscribe(value => ViewModel.HasErrors = value)
            .AddTo(_disposables);

        // CanUpdateCurve is true only when at least one band has changes and neither band has
        // errors (see GetCanUpdateCurve).
        priceChanges
            .CombineLatest(priceErrors, efpChanges, efpErrors, GetCanUpdateCurve)
            .Subscribe(value => ViewModel.CanUpdateCurve = value)
            .AddTo(_disposables);

        var priceErrorText = ViewModel.ManualOverridesBand
                                   .ObservePropertyChanged(vm => vm.ErrorText)
                                   .StartWith(ViewModel.ManualOverridesBand)
                                   .Select(vm => vm.ErrorText);
        var efpErrorText = ViewModel.EfpBand
                                 .ObservePropertiesChanged(vm => vm.ErrorText)
                                 .StartWith(ViewModel.EfpBand)
                                 .Select(vm => vm.ErrorText);

        priceErrorText
            .CombineLatest(efpErrorText, GetErrorText)
            .Subscribe(value => ViewModel.ErrorText = value)
            .AddTo(_disposables);
    }

    private void OnUnsubscribeUpdates()
    {
        _disposables?.Dispose();
    }

    private void OnUpdateCurveCommand()
    {
        _log.Info("Updating Manual Curve Daily...");

        var dailyPrices = DataSourceService.BusinessDayRows();
        var curveDefinition = ViewModel.Details().DailyCurveDefinition;
        // Disabling the command first blocks a second click while the request runs; after this,
        // CanUpdateCurve is set again only by the subscription built in OnSubscribeUpdates, when a
        // change or error stream emits.
        ViewModel.CanUpdateCurve = false;
        SetIsBusy(dailyPrices, true);

        var definition = DerivedCurveDefinitionBuilder.GetDailyCurveDefinition(curveDefinition, dailyPrices);

        // CombineLatest with a one-second timer holds back the completion callback until both the
        // server reply and the timer have emitted, so the busy state lasts at least a second; an
        // error from the update goes to OnUpdateError. Both callbacks get the same dailyPrices, so
        // the rows marked busy are the ones cleared.
        _serverUpdate.Disposable = DerivedCurveDefinitionUpdateService.Update(definition, _schedulerProvider.TaskPool)
                                                                     .CombineLatest(Observable.Timer(TimeSpan.FromSeconds(1), _schedulerProvider.TaskPool))
                                                                     .Subscribe(_ => OnUpdateComplete(dailyPrices), ex => OnUpdateError(dailyPrices, ex));
    }

    /// <summary>
    /// Sets the busy flag on both bands and on the manual price cell and EFP narrative of each
    /// given row; it is called with true before a request and with false after it ends.
    /// </summary>
    private void SetIsBusy(IEnumerable<DailyPriceRowViewModel> priceRows, bool value)
    {
        ViewModel.ManualOverridesBand.IsBusy = value;
        ViewModel.EfpBand.IsBusy             = value;

        foreach (var priceRow in priceRows)
        {
            priceRow.ManualPriceCell.IsBusy = value;
            priceRow.EfpNarrative.IsBusy    = value;
        }
    }

    private void OnUpdateComplete(IEnumerable<DailyPriceRowViewModel> priceRows)
    {
        _log.Info("Manual Curve Update Completed");
        SetIsBusy(priceRows, false);
        PopupNotificationService.SendPopupNotification("Dated Brent Curve Updated", null);
    }

    private void OnUpdateError(IEnumerable<DailyPriceRowViewModel> priceRows, Exception ex)
    {
        _log.Error("Manual Curve Update Failed : " + ex.Message);
        SetIsBusy(priceRows, false);

        var args = new ErrorMessageDialogArgs("Price Update Failed", [ex.Message], true);
        ErrorMessageDialogService.ShowDialog(args);
    }


    /// <summary>
    /// Example: prices changed with no errors gives true; EFP changed but the price band has errors
    /// gives false; no changes in either band gives false.
    /// </summary>
    private static bool GetCanUpdateCurve(bool pricesChanged, bool priceErrors, bool efpChanged, bool efpErrors)
    {
        return (pricesChanged || efpChanged) && !priceErrors && !efpErrors;
    }

    /// <summary>
    /// Joins the non-empty texts, each followed by a line break: price "A" and efp "B" give "A",
    /// newline, "B", newline; two null or empty texts give an empty string.
    /// </summary>
    private static string GetErrorText(string price, string efp)
    {
        var errorText = new StringBuilder();

        if (!string.IsNullOrEmpty(price))
            errorText.AppendLine(price);

        if (!string.IsNullOrEmpty(efp))
            errorText.AppendLine(efp);

        return errorText.ToString();
    }


    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // A second Dispose call returns here, so the disposables are released only once.
        if (_disposed)
            return;

        if (disposing)
        {
            // Releasing _subscribeUpdates first stops later SubscribeUpdates changes from
            // rebuilding _disposables after it has been released.
            _subscribeUpdates?.Dispose();
            _disposables?.Dispose();
            _serverUpdate.Dispose();
        }

        _disposed = true;
    }
}
