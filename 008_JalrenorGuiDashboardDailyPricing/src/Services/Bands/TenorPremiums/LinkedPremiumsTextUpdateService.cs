/*
 * Pushes margins typed into a parent tenor premium out to the linked child rows. SubscribeUpdates
 * collects the tenor premiums of the given rows and listens to the monitor's bid and ask
 * text-update streams. It keeps only parent premiums and passes the parent's margin, together with
 * the full row list, to the update-from-parent service, which recalculates the children. Both
 * subscriptions share one CompositeDisposable that is rebuilt on every SubscribeUpdates call, so a
 * repeat call drops the earlier listeners first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

internal sealed class LinkedPremiumsTextUpdateService : ILinkedPremiumsTextUpdateService, IDisposable
{
    private readonly ITenorPremiumsChangedMonitor _premiumsChangedMonitor;
    private readonly ILinkedPremiumsUpdateFromParentService _linkedPremiumsUpdateFromParentService;
    private CompositeDisposable? _disposables;
    private bool _disposed;

    public LinkedPremiumsTextUpdateService(
        ITenorPremiumsChangedMonitor premiumsChangedMonitor,
        ILinkedPremiumsUpdateFromParentService linkedPremiumsUpdateFromParentService)
    {
        _premiumsChangedMonitor = premiumsChangedMonitor;
        _linkedPremiumsUpdateFromParentService = linkedPremiumsUpdateFromParentService;
    }

    [ExcludeFromCodeCoverage]
    ~LinkedPremiumsTextUpdateService()
    {
        Dispose(false);
    }

    public void SubscribeUpdates(IReadOnlyList<DailyPriceRowViewModel> dailyPriceRows)
    {
        // Disposing the previous container before making a new one stops rows from an earlier call
        // from still driving updates.
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        var premiumViewModels = dailyPriceRows
            .Select(row => row.TenorPremium).ToList();

        _premiumsChangedMonitor.MonitorBidTextUpdate(premiumViewModels)
            .Where(tp => tp.IsParent)
            .Subscribe(tp =>
            {
                // The whole row list is passed, not only the children, because the receiving
                // service picks out the child rows itself.
                _linkedPremiumsUpdateFromParentService.UpdateBidMarginsFromParent(
                    tp.BidMargin.Margin!.Value, dailyPriceRows);
            })
            .AddTo(_disposables);

        _premiumsChangedMonitor.MonitorAskTextUpdate(premiumViewModels)
            .Where(tp => tp.IsParent)
            .Subscribe(tp =>
            {
                _linkedPremiumsUpdateFromParentService.UpdateAskMarginsFromParent(tp.AskMargin.Margin!.Value,
                    dailyPriceRows);
            })
            .AddTo(_disposables);
    }

    /// <summary>
    /// The reference is kept, and a later SubscribeUpdates builds a fresh container, so the service
    /// can subscribe again after this.
    /// </summary>
    public void UnsubscribeUpdates()
    {
        _disposables?.Dispose();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// _disposed makes repeat calls do nothing, and the finalizer path, with disposing false,
    /// leaves the managed container alone.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
