/*
 * Keeps one daily price row's view model in step with its model. It records manual mid-price and
 * EFP month and value edits against the server values. It works out which EFP cells are editable,
 * changed and valid, and moves values into backups when the row is made non-tradeable. The
 * constructor builds the view model and watches its two subscription flags, so manual-curve
 * handlers exist only while SubscribeManualCurveUpdates is true and margin subscription follows
 * SubscribeTenorPremiumUpdates. Handlers that write back run inside a
 * TransactionContextStateManager scope, and the gated handlers skip notifications while that
 * shared state reports IsUpdating.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Premiums;
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers;

/// <summary>
/// Owns the view model it creates and the four injected services, and releases both the
/// subscriptions and the services in Dispose(true).
/// </summary>
internal sealed class DailyPriceRowViewModelController :
    IDailyPriceRowViewModelController, IDisposable
{
    /// <summary>
    /// Holds the constructor's flag subscriptions for the controller's whole life; they are
    /// released only when Dispose(true) runs.
    /// </summary>
    private readonly CompositeDisposable _subscribeUpdates = new();
    private readonly ITenorPremiumPresentationService _tenorPremiumPresentationService;
    private readonly ITenorPremiumChangedService _tenorPremiumChangedService;
    private readonly ITenorMarginsValidationService _tenorMarginsValidationService;
    private readonly ICoerceMarginEditValuesService _coerceMarginEditValuesService;
    /// <summary>
    /// Shared by every TransactionContextStateManager scope in this class;
    /// HandlePropertyNotification reads its IsUpdating flag.
    /// </summary>
    private readonly TransactionContextState _manualUpdateContextState = new();
    /// <summary>
    /// Null until manual-curve updates are first subscribed and again after unsubscribing; a fresh
    /// set replaces any old one on each subscribe.
    /// </summary>
    private CompositeDisposable? _manualCurveDisposables;
    private CompositeDisposable? _tenorPeriodDisposables;
    /// <summary>
    /// Makes Dispose(bool) do its teardown once; later calls return early.
    /// </summary>
    private bool _disposed;

    public DailyPriceRowViewModelController(
        ITenorPremiumPresentationService tenorPremiumPresentationService,
        ITenorPremiumChangedService tenorPremiumChangedService,
        ITenorMarginsValidationService tenorMarginsValidationService,
        ICoerceMarginEditValuesService coerceMarginEditValuesService)
    {
        _tenorPremiumPresentationService = tenorPremiumPresentationService;
        _tenorPremiumChangedService = tenorPremiumChangedService;
        _tenorMarginsValidationService = tenorMarginsValidationService;
        _coerceMarginEditValuesService = coerceMarginEditValuesService;
        // The view model receives this controller and must exist before the subscriptions below
        // are made against it.
        ViewModel = new DailyPriceRowViewModel(this);

        // Each flag gets a pair of filtered subscriptions, one for true and one for false, so
        // toggling the flag alternately builds and tears down the matching handlers.
        ViewModel.ObservePropertyChanged(vm => vm.SubscribeManualCurveUpdates)
            .Where(vm => vm.SubscribeManualCurveUpdates)
            .Subscribe(_ => OnSubscribeManualCurveUpdates())
            .AddTo(_subscribeUpdates);

        ViewModel.ObservePropertyChanged(vm => vm.SubscribeManualCurveUpdates)
            .Where(vm => !vm.SubscribeManualCurveUpdates)
            .Subscribe(_ => OnUnsubscribeManualCurveUpdates())
            .AddTo(_subscribeUpdates);

        ViewModel.ObservePropertyChanged(vm => vm.SubscribeTenorPremiumUpdates)
            .Where(vm => vm.SubscribeTenorPremiumUpdates)
            .Subscribe(_ => OnSubscribeTenorPeriodUpdates())
            .AddTo(_subscribeUpdates);

        ViewModel.ObservePropertyChanged(vm => vm.SubscribeTenorPremiumUpdates)
            .Where(vm => !vm.SubscribeTenorPremiumUpdates)
            .Subscribe(_ => OnUnsubscribeTenorPeriodUpdates())
            .AddTo(_subscribeUpdates);

        // Turning IsPublisherEditor off clears the EFP value error; turning it on does nothing
        // here.
        ViewModel.ObservePropertyChanged(vm => vm.IsPublisherEditor)
            .Where(vm => !vm.IsPublisherEditor)
            .Subscribe(_ => ClearEfpValidation())
            .AddTo(_subscribeUpdates);

        // All three services attach to the same TenorPremium instance and are disposed together in
        // Dispose(true).
        _tenorPremiumPresentationService.Attach(ViewModel.TenorPremium);
        _tenorPremiumChangedService.Attach(ViewModel.TenorPremium);
        _tenorMarginsValidationService.AttachPremium(ViewModel.TenorPremium);
    }

    [ExcludeFromCodeCoverage]
    ~DailyPriceRowViewModelController()
    {
        // The finalizer passes false, so managed subscriptions and services are left alone and
        // only the disposed flag is set.
        Dispose(false);
    }

    public DailyPriceRowViewModel ViewModel { get; }

    private void ClearEfpValidation()
    {
        ViewModel.EfpNarrative.IsValueValid = true;
        ViewModel.EfpNarrative.ValueError = null;
    }

    private void OnSubscribeManualCurveUpdates()
    {
        // Disposing any previous set first means a repeated true notification replaces the
        // handlers instead of adding a second copy.
        _manualCurveDisposables?.Dispose();
        _manualCurveDisposables = new CompositeDisposable();

        // Validity, the manual-change flag and month editability are computed up front so the row
        // reflects current values before any change notification arrives.
        CalculateEfpNarrativeIsValid();

        CalculateMidPriceManualChanged();
        EnableEfpMonthEntryFromMidPriceValueEntry();

        ViewModel.ManualPriceCell.ObservePropertyChanged(vm => vm.IsTradeable)
            .Where(_ => HandlePropertyNotification)
            .Subscribe(_ => OnIsTradeableChanged())
            .AddTo(_manualCurveDisposables);

        // Three MidPrice subscriptions split the cases: a tradeable edit updates the manual-change
        // state, clearing the price disables and empties the EFP cells, and entering a price
        // re-enables month entry only when it is currently off.
        ViewModel.ManualPriceCell.ObservePropertyChanged(vm => vm.MidPrice)
            .Where(vm => vm.IsTradeable && HandlePropertyNotification)
            .Subscribe(_ => CalculateMidPriceManualChanged())
            .AddTo(_manualCurveDisposables);

        ViewModel.ManualPriceCell.ObservePropertyChanged(vm => vm.MidPrice)
            .Where(vm => !vm.MidPrice.HasValue && HandlePropertyNotification)
            .Subscribe(_ => DisableAndClearEfpValuesFromNullMidPriceEntry())
            .AddTo(_manualCurveDisposables);

        ViewModel.ManualPriceCell.ObservePropertyChanged(vm => vm.MidPrice)
            .Where(vm => vm.MidPrice.HasValue && HandlePropertyNotification && !ViewModel.EfpNarrative.CanEditEfpMonth)
            .Subscribe(_ => EnableEfpMonthEntryFromMidPriceValueEntry())
            .AddTo(_manualCurveDisposables);
        ViewModel.EfpNarrative.ObservePropertyChanged(vm => vm.EfpMonthItem)
            .Where(_ => HandlePropertyNotification)
            .Subscribe(_ => OnEfpMonthChanged())
            .AddTo(_manualCurveDisposables);
        ViewModel.EfpNarrative.ObservePropertyChanged(vm => vm.EfpValue)
            .Where(_ => HandlePropertyNotification)
            .Subscribe(_ => OnEfpValueChanged())
            .AddTo(_manualCurveDisposables);
        // IsChild is not gated by HandlePropertyNotification, so editability is recomputed even
        // inside the controller's own update scopes.
        ViewModel.EfpNarrative.ObservePropertyChanged(vm => vm.IsChild)
            .Subscribe(_ => OnEfpIsChildChanged())
            .AddTo(_manualCurveDisposables);
    }

    private void OnSubscribeTenorPeriodUpdates()
    {
        _coerceMarginEditValuesService.SubscribeMargins(ViewModel);
    }

    private void OnUnsubscribeManualCurveUpdates()
    {
        _manualCurveDisposables?.Dispose();
        _manualCurveDisposables = null;
    }

    private void OnUnsubscribeTenorPeriodUpdates()
    {
        _coerceMarginEditValuesService.UnsubscribeMargins();
        _tenorPeriodDisposables?.Dispose();
        _tenorPeriodDisposables = null;
    }

    /// <summary>
    /// Compares the cell with the server price: with MidPriceServer 100, a cell value of 101 stores
    /// 101 as MidPriceManual and sets HasManualChange, while typing 100 back clears MidPriceManual
    /// to null and resets the flag. Under nullable comparison a null cell against a non-null server
    /// price also counts as a change.
    /// </summary>
    private void CalculateMidPriceManualChanged()
    {
        using (new TransactionContextStateManager(_manualUpdateContextState))
        {
            // Has the user made a change?
            var makeChange = ViewModel.ManualPriceCell.MidPrice != ViewModel.Model().MidPriceServer;

            if (makeChange)
            {
                ViewModel.Model().MidPriceManual = ViewModel.ManualPriceCell.MidPrice;
                ViewModel.ManualPriceCell.HasManualChange = true;
            }
            else
            {
                ViewModel.Model().MidPriceManual = null;

                // The user has not made any change
                ViewModel.ManualPriceCell.HasManualChange = false;
            }
        }
    }

    private void OnEfpMonthChanged()
    {
        using (new TransactionContextStateManager(_manualUpdateContextState))
        {
            // Only the tenor of the chosen item is stored, null when no month is selected.
            ViewModel.Model().EfpMonthManual = ViewModel.EfpNarrative.EfpMonthItem?.Tenor;

            // CanEditEfpValue depends on EfpMonthItem, so it is recomputed here; removing the
            // month also wipes the value and its backup.
            ViewModel.EfpNarrative.CanEditEfpValue = CalculateCanEditEfpValue();
            if (ViewModel.EfpNarrative.EfpMonthItem == null)
            {
                ViewModel.EfpNarrative.EfpValue = null;
                ViewModel.EfpNarrative.EfpValueBackup = null;
            }

            // HasChanged and validity are computed after the clear so they see the final values.
            ViewModel.EfpNarrative.HasChanged = CalculateEfpNarrativeHasChanged();
            CalculateEfpNarrativeIsValid();
        }
    }

    private void OnEfpValueChanged()
    {
        using (new TransactionContextStateManager(_manualUpdateContextState))
        {
            ViewModel.Model().EfpValueManual = ViewModel.EfpNarrative.EfpValue;
            ViewModel.EfpNarrative.HasChanged = CalculateEfpNarrativeHasChanged();
            CalculateEfpNarrativeIsValid();
        }
    }

    private void OnEfpIsChildChanged()
    {
        // These 2 controls only care about IsChild property.  All the other triggers managed elsewhere.
        ViewModel.EfpNarrative.CanEditEfpMonth = CalculateCanEditEfpMonth();
        ViewModel.EfpNarrative.CanEditEfpValue = CalculateCanEditEfpValue();
    }

    private void OnIsTradeableChanged()
    {
        using (new TransactionContextStateManager(_manualUpdateContextState))
        {
            // Switching on restores MidPriceManual when one was kept, else the server price, then
            // restores the EFP cells from the model.
            if (ViewModel.ManualPriceCell.IsTradeable)
            {
                ViewModel.ManualPriceCell.MidPrice = ViewModel.Model().MidPriceManual ?? ViewModel.Model().MidPriceServer;
                EnableAndRestoreEfpCellsFromIsTradeableSwitch();
            }
            else
            {
                // Switching off parks the current price in MidPriceNonTradeable and blanks the
                // cell; with MidPriceServer 100 the null cell then makes HasManualChange below
                // true, and switching back on with no manual price restores 100 and makes it
                // false.
                ViewModel.ManualPriceCell.MidPriceNonTradeable = ViewModel.ManualPriceCell.MidPrice;
                ViewModel.ManualPriceCell.MidPrice = null;
                DisableEfpCellsFromIsTradeableSwitch();
            }

            // Determine whether mid price value has been manually updated
            ViewModel.ManualPriceCell.HasManualChange = ViewModel.ManualPriceCell.MidPrice != ViewModel.Model().MidPriceServer;

            CalculateEfpNarrativeIsValid();
        }
    }

    /// <summary>
    /// Non-tradeable rows and rows with no EFP month are always valid; otherwise the month is valid
    /// only if its item IsEnabled and the value only if EfpValue has a value, and the error texts
    /// follow the two flags.
    /// </summary>
    private void CalculateEfpNarrativeIsValid()
    {
        if (!ViewModel.ManualPriceCell.IsTradeable)
        {
            ViewModel.EfpNarrative.IsMonthValid = true;
            ViewModel.EfpNarrative.IsValueValid = true;
        }
        else if (ViewModel.EfpNarrative.EfpMonthItem == null)
        {
            ViewModel.EfpNarrative.IsMonthValid = true;
            ViewModel.EfpNarrative.IsValueValid = true;
        }
        else
        {
            ViewModel.EfpNarrative.IsMonthValid = ViewModel.EfpNarrative.EfpMonthItem.IsEnabled;
            ViewModel.EfpNarrative.IsValueValid = ViewModel.EfpNarrative.EfpMonthItem == null || ViewModel.EfpNarrative.EfpValue.HasValue;
        }

        ViewModel.EfpNarrative.MonthError = ViewModel.EfpNarrative.IsMonthValid ? null : "Invalid EFP Month";
        ViewModel.EfpNarrative.ValueError = ViewModel.EfpNarrative.IsValueValid ? null : "Missing EFP Value";
    }

    private void DisableEfpCellsFromIsTradeableSwitch()
    {
        // Backups are taken before the live cells are cleared, because clearing would lose the
        // values; CalculateEfpNarrativeHasChanged compares these backups while the row is
        // non-tradeable.
        ViewModel.EfpNarrative.EfpMonthBackup = ViewModel.EfpNarrative.EfpMonthItem?.Tenor;
        ViewModel.EfpNarrative.EfpValueBackup = ViewModel.EfpNarrative.EfpValue;
        ViewModel.EfpNarrative.EfpMonthItem = null;
        ViewModel.EfpNarrative.EfpValue = null;
        // These 2 controls only care about IsChild property.  All the other triggers managed elsewhere.
        ViewModel.EfpNarrative.CanEditEfpMonth = CalculateCanEditEfpMonth();
        ViewModel.EfpNarrative.CanEditEfpValue = CalculateCanEditEfpValue();
        ViewModel.EfpNarrative.HasChanged = CalculateEfpNarrativeHasChanged();
        ViewModel.EfpNarrative.ShowBackupValues = true;
    }

    private void EnableAndRestoreEfpCellsFromIsTradeableSwitch()
    {
        // Manual month and value take priority over the server ones; a tenor not found in
        // EfpMonthItems resolves to a null item.
        ViewModel.EfpNarrative.EfpMonthItem = ViewModel.Model().EfpMonthManual.HasValue
            ? GetEfpMonthItem(ViewModel.Model().EfpMonthManual)
            : GetEfpMonthItem(ViewModel.Model().EfpMonthServer);

        ViewModel.EfpNarrative.EfpValue = ViewModel.Model().EfpValueManual.HasValue
            ? ViewModel.Model().EfpValueManual
            : ViewModel.Model().EfpValueServer;

        // Restoring reads the model, not the backups, so the backups are simply cleared and
        // ShowBackupValues is switched off last.
        ViewModel.EfpNarrative.EfpMonthBackup = null;
        ViewModel.EfpNarrative.EfpValueBackup = null;
        // These 2 controls only care about IsChild property.  All the other triggers managed elsewhere.
        ViewModel.EfpNarrative.CanEditEfpMonth = CalculateCanEditEfpMonth();
        ViewModel.EfpNarrative.CanEditEfpValue = CalculateCanEditEfpValue();
        ViewModel.EfpNarrative.HasChanged = CalculateEfpNarrativeHasChanged();
        ViewModel.EfpNarrative.ShowBackupValues = false;
    }

    private EfpMonthItem? GetEfpMonthItem(MonthlyTenor? tenor)
    {
        if (!tenor.HasValue)
            return null;

        // Returns the first item whose Tenor matches, or null when none does.
        return ViewModel.EfpNarrative.EfpMonthItems.FirstOrDefault(i => i.Tenor == tenor);
    }

    private void DisableAndClearEfpValuesFromNullMidPriceEntry()
    {
        // Runs inside a transaction scope, so while the shared state reports IsUpdating the gated
        // EfpMonthItem and EfpValue handlers skip the notifications these writes raise.
        using (new TransactionContextStateManager(_manualUpdateContextState))
        {
            ViewModel.EfpNarrative.EfpMonthItem = null;
            ViewModel.EfpNarrative.EfpValue = null;
            ViewModel.EfpNarrative.EfpMonthBackup = null;
            ViewModel.EfpNarrative.EfpValueBackup = null;
            ViewModel.EfpNarrative.CanEditEfpMonth = false;
            ViewModel.EfpNarrative.CanEditEfpValue = false;
            ViewModel.EfpNarrative.HasChanged = false;
            ClearEfpValidation();
        }
    }

    /// <summary>
    /// Runs outside any scope and only recomputes flags; CanEditEfpValue is left to
    /// OnEfpMonthChanged once a month is picked.
    /// </summary>
    private void EnableEfpMonthEntryFromMidPriceValueEntry()
    {
        // These 2 controls only care about IsChild property.  All the other triggers managed elsewhere.
        ViewModel.EfpNarrative.CanEditEfpMonth = CalculateCanEditEfpMonth();
        ViewModel.EfpNarrative.HasChanged = CalculateEfpNarrativeHasChanged();
    }

    /// <summary>
    /// True outside any TransactionContextStateManager scope; the gated handlers use it to ignore
    /// notifications raised while IsUpdating is set.
    /// </summary>
    private bool HandlePropertyNotification => !_manualUpdateContextState.IsUpdating;

    /// <summary>
    /// Month entry needs a mid price and a non-child narrative.
    /// </summary>
    private bool CalculateCanEditEfpMonth() =>
        ViewModel.ManualPriceCell.MidPrice.HasValue && !ViewModel.EfpNarrative.IsChild;

    /// <summary>
    /// Value entry additionally needs a selected month.
    /// </summary>
    private bool CalculateCanEditEfpValue() =>
        ViewModel.ManualPriceCell.MidPrice.HasValue && ViewModel.EfpNarrative.EfpMonthItem != null && !ViewModel.EfpNarrative.IsChild;

    /// <summary>
    /// While tradeable, the live month tenor and value are compared with the server ones; otherwise
    /// the live cells have been cleared, so the backups are compared instead. Example: backup month
    /// equal to the server month, backup value 5 against server value 4, gives true.
    /// </summary>
    private bool CalculateEfpNarrativeHasChanged() =>
        ViewModel.ManualPriceCell.IsTradeable
            ? ViewModel.EfpNarrative.EfpMonthItem?.Tenor != ViewModel.Model().EfpMonthServer ||
              ViewModel.EfpNarrative.EfpValue != ViewModel.Model().EfpValueServer
            : ViewModel.EfpNarrative.EfpMonthBackup != ViewModel.Model().EfpMonthServer ||
              ViewModel.EfpNarrative.EfpValueBackup != ViewModel.Model().EfpValueServer;

    public void Dispose()
    {
        // The finalizer is suppressed before teardown, so it will not run Dispose(false) later.
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// With disposing true the subscriptions and the four services are released; the flag is set on
    /// either path.
    /// </summary>
    public void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            _subscribeUpdates.Dispose();
            _manualCurveDisposables?.Dispose();
            _tenorPremiumPresentationService.Dispose();
            _tenorPremiumChangedService.Dispose();
            _tenorMarginsValidationService.Dispose();
            _coerceMarginEditValuesService.Dispose();
        }
        _disposed = true;
    }
}
