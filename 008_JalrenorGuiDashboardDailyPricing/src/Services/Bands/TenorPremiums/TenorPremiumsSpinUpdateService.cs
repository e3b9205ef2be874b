/*
 * Publishes tenor premium margin edits made through spin controls once the whole grid is in a
 * consistent state. SubscribeUpdates watches spin changes on every row's premium. On each change,
 * a parent's bid and ask margins are pushed to its linked children. A 250 ms throttle then lets
 * only the last change of a burst through to OnSpinUpdate on the dispatcher. OnSpinUpdate checks a
 * chain of conditions and, if all pass, builds a publisher premium from the attached band and rows
 * and sends it. Success shows a popup, and failure is logged and shown in an error dialog.
 */
using System.Diagnostics.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.ServerUpdate;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums.Calculators;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

internal sealed class TenorPremiumsSpinUpdateService : ITenorPremiumsSpinUpdateService, IDisposable
{
    private readonly ITenorPremiumsChangedMonitor _premiumsChangedMonitor;
    private readonly IPublisherTenorPremiumUpdateService _tenorPremiumUpdateService;
    private readonly ILinkedPremiumsUpdateFromParentService _linkedPremiumsUpdateFromParentService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _logger;

    /// <summary>
    /// Holds the spin subscription and any in-flight publish, so disposing it stops both; it is
    /// replaced on each SubscribeUpdates.
    /// </summary>
    private CompositeDisposable _disposables;
    private bool _disposed;
    private TenorPremiumsBandHeader _band;

    public TenorPremiumsSpinUpdateService(ITenorPremiumsChangedMonitor premiumsChangedMonitor,
        IPublisherTenorPremiumUpdateService tenorPremiumUpdateService,
        ILinkedPremiumsUpdateFromParentService linkedPremiumsUpdateFromParentService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _logger = loggerFactory.Create(GetType());
        _premiumsChangedMonitor = premiumsChangedMonitor;

        _tenorPremiumUpdateService = tenorPremiumUpdateService;
        _linkedPremiumsUpdateFromParentService = linkedPremiumsUpdateFromParentService;
        _schedulerProvider = schedulerProvider;
    }

    [ExcludeFromCodeCoverage]
    ~TenorPremiumsSpinUpdateService()
    {
        Dispose(false);
    }

    /// <summary>
    /// This and the properties below are set through the Inject attribute after construction and
    /// are null until then.
    /// </summary>
    [Inject]
    public ITenorPremiumsContinuityCalculator TenorPremiumsContinuityCalculator { get; set; }

    [Inject]
    public IPublisherTenorPremiumBuilder PublisherTenorPremiumBuilder { get; set; }

    [Inject]
    public IPopupNotificationService PopupNotificationService { get; set; }

    [Inject]
    public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

    public void AttachBandInfo(TenorPremiumsBandHeader band)
    {
        _band = band;
    }

    public void SubscribeUpdates(IList<DailyPriceRowViewModel> dailyPriceRows)
    {
        // Drops the previous subscription and any pending publish before building a new set, so
        // rows from an earlier call stop publishing.
        _disposables?.Dispose();
        _disposables = new CompositeDisposable();

        var tenorPremiums = dailyPriceRows.Select(dp => dp.TenorPremium);
        _premiumsChangedMonitor.MonitorSpinUpdate(tenorPremiums)
            .Do(row => UpdateLinkedChildrenIfParent(row, dailyPriceRows))
            .Throttle(TimeSpan.FromMilliseconds(250), _schedulerProvider.TaskPool)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(tp => OnSpinUpdate(tp, dailyPriceRows))
            .AddTo(_disposables);
    }

    public void UnsubscribeUpdates()
    {
        _disposables?.Dispose();
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void UpdateLinkedChildrenIfParent(TenorPremiumViewModel tenorMargin, IEnumerable<DailyPriceRowViewModel> dailyPrices)
    {
        if (tenorMargin.IsParent)
        {
            _linkedPremiumsUpdateFromParentService.UpdateBidAskMarginsFromParent(tenorMargin.BidMargin.Margin.Value,
                tenorMargin.AskMargin.Margin.Value, dailyPrices);
        }
    }

    private void OnSpinUpdate(TenorPremiumViewModel source, IList<DailyPriceRowViewModel> dailyPrices)
    {
        // A pending manual price override anywhere in the grid blocks the publish.
        if (dailyPrices.Any(dp => dp.ManualPriceCell.HasManualChange))
        {
            return;
        }

        // An invalid manual price cell also blocks it.
        if (dailyPrices.Any(dp => !dp.ManualPriceCell.IsValid))
        {
            return;
        }

        // The edited premium must have no margin errors, and both its bid and ask margins need a
        // current value and a server value.
        if (source.HasMarginErrors
            || HasNullValueOrServerValue(source.BidMargin.Margin)
            || HasNullValueOrServerValue(source.AskMargin.Margin))
        {
            return;
        }

        // Any margin error blocks the publish, and so does another non-child premium with its own
        // changed margin; children are left out of that test because their values come from the
        // parent step above.
        if (dailyPrices.Any(dp => dp.TenorPremium.HasMarginErrors || (dp.TenorPremium != source && !dp.TenorPremium.IsChild && dp.TenorPremium.MarginChanged)))
        {
            return;
        }

        // Finally, the premiums across all rows must pass the continuity check.
        if (!TenorPremiumsContinuityCalculator.CheckPremiumsContinuity(dailyPrices))
        {
            return;
        }

        PublisherTenorPremium publisherMargins =
            PublisherTenorPremiumBuilder.CreatePublisherTenorPremium(_band.Details().PublisherTenorPremium, dailyPrices);
        _tenorPremiumUpdateService
            .Update(publisherMargins, _schedulerProvider.TaskPool)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(_ => OnUpdateComplete(), OnUpdateError)
            .AddTo(_disposables);
    }

    private static bool HasNullValueOrServerValue(EditablePrice margin)
    {
        return !margin.Value.HasValue || !margin.ServerValue.HasValue;
    }

    private void OnUpdateComplete()
    {
        PopupNotificationService.SendPopupNotification("Tenor Premium Updated", null);
    }

    private void OnUpdateError(Exception ex)
    {
        _logger.Info($"Tenor Premium Update Failed : {ex.Message}");
        var args = new ErrorMessageDialogArgs("Tenor Premium Update Failed", new[] { ex.Message }, true);
        ErrorMessageDialogService.ShowDialog(args);
    }

    /// <summary>
    /// On the finalizer path this only sets the flag; the subscriptions are disposed only through
    /// the public Dispose.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables?.Dispose();
        }

        _disposed = true;
    }
}
