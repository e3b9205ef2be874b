/*
 * Keeps a manual price header band in step with whether its price curve is externally sourced.
 * AttachBandInfo records the band and its original CanUseChatPrice. SubscribeUpdates then waits
 * for the first non-null manual curve, follows that curve definition's settings, and applies each
 * IsExternallySourced value on the dispatcher. When the value is true, the band becomes read-only,
 * auto-save is switched off and disallowed, and chat pricing is blocked. When it is false, editing
 * and auto-save become possible again and chat pricing reverts to the value captured at attach
 * time.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

internal sealed class ManualOverridesIsExternallySourcedService : IManualOverridesIsExternallySourcedService
{
    private readonly IPriceCurveSettingObserver _priceCurveSettings;
    private readonly ISchedulerProvider _schedulerProvider;

    private readonly SerialDisposable _serialDisposable = new();

    private ManualPriceHeaderBandInfo _bandInfo;
    /// <summary>
    /// Captured once at attach, so it can be restored after an externally sourced period has forced
    /// CanUseChatPrice to false.
    /// </summary>
    private bool _canUseChatPrice;

    public ManualOverridesIsExternallySourcedService(IPriceCurveSettingObserver priceCurveSettings, ISchedulerProvider schedulerProvider)
    {
        _priceCurveSettings = priceCurveSettings;
        _schedulerProvider = schedulerProvider;
    }

    public void AttachBandInfo(ManualPriceHeaderBandInfo bandInfo)
    {
        _bandInfo = bandInfo;
        _canUseChatPrice = bandInfo.CanUseChatPrice;
    }

    public void SubscribeUpdates()
    {
        // Take(1) fixes the curve id to the first non-null curve, and a later curve change is not
        // followed unless SubscribeUpdates runs again. Switch keeps only the settings stream for
        // that id, and null settings are skipped. Assigning Disposable disposes any previous
        // subscription.
        _serialDisposable.Disposable = _bandInfo.ManualCurve()
            .Where(curve => curve != null)
            .Select(curve => curve.PriceCurveDefinitionId)
            .Take(1)
            .Select(id => _priceCurveSettings.Observe(id)
                .Where(s => s != null)
                .Select(s => s.IsExternallySourced))
            .Switch()
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(OnIsExternallySourced);
    }

    public void UnsubscribeUpdates()
    {
        // Only the inner subscription is disposed, so the SerialDisposable stays usable for a
        // later SubscribeUpdates.
        _serialDisposable.Disposable?.Dispose();
    }

    private void OnIsExternallySourced(bool value)
    {
        if (value)
        {
            // AutoSave is forced off only here. The false branch leaves AutoSave unchanged and
            // only re-enables CanAutoSave below.
            _bandInfo.ManualPriceBandInfo.AutoSave = false;
            _bandInfo.CanUseChatPrice = false;
        }
        else
        {
            _bandInfo.CanUseChatPrice = _canUseChatPrice;
        }
        _bandInfo.ManualPriceBandInfo.CanAutoSave = !value;
        _bandInfo.ManualPriceBandInfo.ManualPriceColumnInfo.IsReadonly = value;

        // Every price cell in the band gets the flag, not just monthly rows.
        _bandInfo.Details().PriceCells().ForEach(cell =>
        {
            cell.ManualOverride.IsExternallySourced = value;
        });
    }

    #region IDisposable pattern

    /// <summary>
    /// Finalizer
    /// </summary>
    [ExcludeFromCodeCoverage]
    ~ManualOverridesIsExternallySourcedService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _serialDisposable.Dispose();
        }

        _disposed = true;
    }

    private bool _disposed;

    #endregion
}
