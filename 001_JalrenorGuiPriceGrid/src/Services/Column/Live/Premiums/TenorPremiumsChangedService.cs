/*
 * Watches user edits to tenor premium margins in a premiums band, copies parent edits onto linked
 * margins, reflects changed and error state onto the band, and sends spin changes to the server.
 * MonitorTenorPremiumChanges subscribes once; UnsubscribeChanges or Dispose must run before it
 * will subscribe again. Spin changes pass a 250 ms throttle on the task pool and are then handled
 * on the dispatcher. At most one server update is tracked at a time, and bid and ask busy flags
 * are set before each server call and cleared when it ends.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using DevExpress.Data;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Exceptions;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.Premiums;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums
{
    internal sealed class TenorPremiumsChangedService : ITenorPremiumsChangedService, IDisposable
    {
        private readonly ILinkedPremiumsService _linkedPremiumsService;
        private readonly ITenorPremiumsUpdateCommandService _tenorPremiumsUpdateCommandService;
        private readonly IUserPremiumsCurveMonitor _monitor;
        private readonly ISchedulerProvider _schedulerProvider;

        /// <summary>
        /// Assigning a new update here disposes the previous subscription, so callbacks from an
        /// earlier server update stop once a newer spin change starts another.
        /// </summary>
        private readonly SerialDisposable _tenorPremiumsUpdateDisposable = new SerialDisposable();
        /// <summary>
        /// Holds every subscription made by SubscribeChanges and is recreated on each call.
        /// </summary>
        private CompositeDisposable? _disposables;
        private bool _disposed;

        public TenorPremiumsChangedService(ILinkedPremiumsService linkedPremiumsService, ITenorPremiumsUpdateCommandService tenorPremiumsUpdateCommandService,
            IUserPremiumsCurveMonitor monitor, ISchedulerProvider schedulerProvider)
        {
            _linkedPremiumsService = linkedPremiumsService;
            _tenorPremiumsUpdateCommandService = tenorPremiumsUpdateCommandService;
            _monitor = monitor;
            _schedulerProvider = schedulerProvider;
        }

        [ExcludeFromCodeCoverage]
        ~TenorPremiumsChangedService()
        {
            Dispose(false);
        }

        [Inject]
        public IPopupNotificationService PopupNotificationService { get; set; } = null!;

        [Inject]
        public IErrorMessageDialogService ErrorMessageDialogService { get; set; } = null!;

        public bool IsSubscribed { get; private set; }

        public void MonitorTenorPremiumChanges(PremiumsBandInfo bandInfo)
        {
            // Repeated calls while subscribed do nothing, even with a different bandInfo.
            if (IsSubscribed)
            {
                return;
            }

            IsSubscribed = true;
            SubscribeChanges(bandInfo);
        }

        private void SubscribeChanges(PremiumsBandInfo bandInfo)
        {
            // Disposing any earlier set first keeps two sets of subscriptions from running at
            // once.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();

            // Only cells whose premium model allows margins take part. The same list feeds the
            // monitors, the busy flags and the server update.
            var priceCells = bandInfo.Details().PriceCells()
                .Where(cell => cell.TenorPremium.Model().CanApplyMargins)
                .ToList();
            var tenorPremiums = priceCells.Select(pc => pc.TenorPremium)
                .ToList();

            // StartWith(false) gives CombineLatest an initial value, so the band state is set when
            // the error stream first emits, without waiting for an edit.
            var changed = _monitor.MonitorChanges(tenorPremiums)
                .StartWith(false)
                .DistinctUntilChanged();
            var error = _monitor.MonitorHasErrors(tenorPremiums)
                .DistinctUntilChanged();

            changed.CombineLatest(error, (c, e) => new { Changed = c, HasErrors = e })
                .Subscribe(r => OnMarginsChanged(bandInfo, r.Changed, r.HasErrors))
                .AddTo(_disposables);

            // Do runs before Throttle, so linked premiums follow every spin tick at once. The
            // server update runs only after 250 ms with no further spin, and then on the
            // dispatcher.
            _monitor.MonitorSpinUpdate(tenorPremiums)
                .Do(tenorMargin => UpdateLinkedPremiums(tenorMargin, tenorPremiums))
                .Throttle(TimeSpan.FromMilliseconds(250), _schedulerProvider.TaskPool)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(tenorMargin => OnMarginSpinChanged(bandInfo.Details().LinkedCurve, tenorMargin, priceCells))
                .AddTo(_disposables);

            // Only parent text edits are copied to the linked margins.
            _monitor.MonitorBidTextUpdate(tenorPremiums)
                .Where(priceCell => priceCell.IsParent)
                .Subscribe(priceCell => OnBidMarginTextChanged(priceCell, tenorPremiums))
                .AddTo(_disposables);

            _monitor.MonitorAskTextUpdate(tenorPremiums)
                .Where(priceCell => priceCell.IsParent)
                .Subscribe(priceCell => OnAskMarginTextChanged(priceCell, tenorPremiums))
                .AddTo(_disposables);
        }

        public void UnsubscribeChanges()
        {
            _disposables?.Dispose();
            IsSubscribed = false;
        }

        private void UpdateLinkedPremiums(TenorPremiumViewModel tenorMargin, IReadOnlyList<TenorPremiumViewModel> tenorMargins)
        {
            if (tenorMargin.IsParent)
            {
                // Uses both margin values together, taken from the parent that was spun.
                _linkedPremiumsService.UpdateMarginsFromParent(tenorMargin.BidMargin.Margin!.Value, tenorMargin.AskMargin.Margin!.Value, tenorMargins);
            }
        }

        private void OnMarginSpinChanged(LinkedCurve linkedCurve, TenorPremiumViewModel tenorMargin, List<PriceCellViewModel> priceCells)
        {
            // Nothing is sent when any other non-child premium also has changed margins. In that
            // case the changes stay pending and no cell is marked busy.
            if (priceCells.Exists(cell => !cell.TenorPremium.IsChild &&
                                          cell.TenorPremium.MarginChanged && !ReferenceEquals(cell.TenorPremium, tenorMargin)))
            {
                return;
            }

            // An error on any cell, child or not, also blocks the update.
            if (priceCells.Exists(cell => cell.TenorPremium.HasMarginErrors))
            {
                return;
            }

            SetPriceCellsIsBusy(priceCells, true);

            // Both the error and completion callbacks clear the busy flags on the dispatcher.
            // Emitted values are ignored.
            _tenorPremiumsUpdateDisposable.Disposable = _tenorPremiumsUpdateCommandService.UpdatePremiums(linkedCurve, priceCells)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .SubscribeWithEx(
                    _ => { },
                    ex => OnServerUpdateError(ex, priceCells),
                    () => OnServerUpdateCompleted(priceCells));
        }

        private void OnBidMarginTextChanged(TenorPremiumViewModel tenorMargin, IReadOnlyList<TenorPremiumViewModel> tenorMargins)
        {
            _linkedPremiumsService.UpdateBidMarginsFromParent(tenorMargin.BidMargin.Margin!.Value, tenorMargins);
        }

        private void OnAskMarginTextChanged(TenorPremiumViewModel tenorMargin, IReadOnlyList<TenorPremiumViewModel> tenorMargins)
        {
            _linkedPremiumsService.UpdateAskMarginsFromParent(tenorMargin.AskMargin.Margin!.Value, tenorMargins);
        }

        /// <summary>
        /// For changed=true and hasErrors=true: undo is on, update is off, and the text reads
        /// "Invalid Margins". For changed=false, both undo and update are off.
        /// </summary>
        private static void OnMarginsChanged(PremiumsBandInfo bandInfo, bool changed, bool hasErrors)
        {
            bandInfo.PremiumsChanged = changed;
            bandInfo.CanUndoPremiums = changed;
            bandInfo.CanUpdatePremiums = changed && !hasErrors;
            bandInfo.HasErrors = hasErrors;
            bandInfo.ValidationText = hasErrors ? "Invalid Margins" : null;
        }

        private void OnServerUpdateCompleted(List<PriceCellViewModel> priceCells)
        {
            SetPriceCellsIsBusy(priceCells, false);
            PopupNotificationService.SendPopupNotification("Tenor Premiums Updated", null);
        }

        private void OnServerUpdateError(Exception ex, List<PriceCellViewModel> priceCells)
        {
            SetPriceCellsIsBusy(priceCells, false);

            // A PricingFailuresMessagesException held as the inner exception gives one warning per
            // pricing failure. Any other failure shows only the outer exception's message.
            IList<string> warnings = ex.InnerException is PricingFailuresMessagesException e
                ? e.PricingFailures
                : new[] {ex.Message}; // unknown exception

            var args = new ErrorMessageDialogArgs("Tenor Premiums Update Failed", warnings, true);

            ErrorMessageDialogService.ShowDialog(args);
        }

        private static void SetPriceCellsIsBusy(List<PriceCellViewModel> priceCells, bool value)
        {
            priceCells.ForEach(cell =>
            {
                cell.TenorPremium.BidMargin.IsBusy = value;
                cell.TenorPremium.AskMargin.IsBusy = value;
            });
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            Dispose(true);
        }

        /// <summary>
        /// The finalizer passes false, so then only the flag is set; subscriptions are disposed
        /// only through Dispose(). The _disposed flag makes repeat calls do nothing.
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
                IsSubscribed = false;
                _tenorPremiumsUpdateDisposable?.Dispose();
            }

            _disposed = true;
        }
    }
}
