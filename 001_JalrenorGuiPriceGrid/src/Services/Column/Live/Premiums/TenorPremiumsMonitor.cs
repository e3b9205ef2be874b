/*
 * Applies server-published tenor premiums to the price cells of an attached premiums band.
 * AttachBandInfo must run before SubscribeUpdates, which joins the premium stream for the band's
 * price curve and linked curve with the first non-null current user. Each snapshot is then applied
 * on the dispatcher. Monthly cells that match a published tenor take its bid and ask margins and
 * are marked live. Cells outside the published tenor range, or every cell when a snapshot is
 * empty, are reverted and marked not live.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.Services.Premiums;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.Premiums;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums
{
    internal sealed class TenorPremiumsMonitor : ITenorPremiumsMonitor, IDisposable
    {
        private readonly ICurveControlService _curveControlService;
        private readonly ITenorPremiumsProvider _tenorPremiumsProvider;
        private readonly ITenorPremiumViewModelUpdater _tenorPremiumViewModelUpdater;
        private readonly ITenorPremiumRevertMarginsService _revertMarginsService;
        private readonly ISchedulerProvider _schedulerProvider;

        /// <summary>
        /// Assigning a new subscription disposes the previous one, so only one premium stream is
        /// ever active.
        /// </summary>
        private readonly SerialDisposable _tenorPremiumUpdates = new SerialDisposable();
        private PremiumsBandInfo? _bandInfo;
        private bool _disposed;

        public TenorPremiumsMonitor(ICurveControlService curveControlService, ITenorPremiumsProvider tenorPremiumsProvider,
            ITenorPremiumViewModelUpdater tenorPremiumViewModelUpdater, ITenorPremiumRevertMarginsService revertMarginsService,
            ISchedulerProvider schedulerProvider)
        {
            _curveControlService = curveControlService;
            _tenorPremiumsProvider = tenorPremiumsProvider;
            _tenorPremiumViewModelUpdater = tenorPremiumViewModelUpdater;
            _revertMarginsService = revertMarginsService;
            _schedulerProvider = schedulerProvider;
        }

        [ExcludeFromCodeCoverage]
        ~TenorPremiumsMonitor()
        {
            Dispose(false);
        }

        public void AttachBandInfo(PremiumsBandInfo bandInfo)
        {
            _bandInfo = bandInfo;
        }

        public void SubscribeUpdates()
        {
            // Take(1) fixes the user at its first non-null value, so later user changes do not
            // alter the publisher check. CombineLatest emits nothing until this value arrives.
            var currentUserId = _curveControlService.CurrentUser
                .Where(u => u != null)
                .Take(1)
                .Select(u => u!.Id);

            // Null snapshots are skipped. IsCurrentUserPublisher is true when the snapshot's
            // publisher id equals the current user's id.
            _tenorPremiumUpdates.Disposable = _tenorPremiumsProvider.ObserveTenorPremiums(_bandInfo!.PriceCurve(), _bandInfo.LinkedCurve.Id)
                .Where(tps => tps != null)
                .CombineLatest(currentUserId, (tps, userId)
                    => new { Id = tps!.Id, Tenors = (IList<TenorPremium>) tps.TenorPremiums!, IsCurrentUserPublisher = tps.PublisherId == userId })
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(r => UpdatePriceCells(r.Id, _bandInfo!.Details().PriceCells(), r.Tenors, r.IsCurrentUserPublisher));
        }

        private void UpdatePriceCells(int id, IEnumerable<PriceCellViewModel> priceCells, IList<TenorPremium> tenorPremiums, bool isCurrentUserPublisher)
        {
            // An empty snapshot clears every cell, non-monthly cells included.
            if (!tenorPremiums.Any())
            {
                ClearTenorPremiums(priceCells.Select(pc => pc.TenorPremium));
            }
            else
            {
                // Only monthly cells are matched, keyed by tenor value. ToDictionary throws if two
                // monthly cells share a tenor value.
                var dictionary = priceCells
                    .Where(pc => pc.PriceCellInfo().TenorType == RowTenorType.Monthly)
                    .ToDictionary(pc => pc.PriceCellInfo().TenorValue);

                foreach (var tenorPremium in tenorPremiums)
                {
                    // Published tenors with no matching monthly cell are ignored.
                    if (dictionary.TryGetValue(tenorPremium.Tenor.GetTenorValue(), out var priceCell))
                    {
                        priceCell.TenorPremium.Model().PublisherTenorPremiumId = id;
                        var bidMargin = Convert.ToDecimal(tenorPremium.BidMargin);
                        var askMargin = Convert.ToDecimal(tenorPremium.AskMargin);
                        _tenorPremiumViewModelUpdater.UpdateTenorPremium(priceCell.TenorPremium, bidMargin, askMargin, isCurrentUserPublisher);
                        UpdateTenorPremiumMarginsHasLivePrice(priceCell.TenorPremium, true);
                    }
                }

                // The first and last published entries are taken as the range bounds. Cells inside
                // that range but absent from the list are neither updated nor cleared. With
                // published tenors 3 to 6 and cells 1 to 8, cells 1, 2, 7 and 8 are cleared.
                var notFoundTenorPremiums = dictionary
                    .Where(kvp => kvp.Key < tenorPremiums[0].Tenor.GetTenorValue() ||
                                  kvp.Key > tenorPremiums[^1].Tenor.GetTenorValue())
                    .Select(kvp => kvp.Value.TenorPremium);

                ClearTenorPremiums(notFoundTenorPremiums);
            }
        }

        private void ClearTenorPremiums(IEnumerable<TenorPremiumViewModel> tenorPremiums)
        {
            foreach (var tenorPremium in tenorPremiums)
            {
                _revertMarginsService.RevertToServerValuesWithNull(tenorPremium);
                UpdateTenorPremiumMarginsHasLivePrice(tenorPremium, false);
            }
        }

        private static void UpdateTenorPremiumMarginsHasLivePrice(TenorPremiumViewModel tenorPremium, bool value)
        {
            tenorPremium.BidMargin.HasLivePrice = value;
            tenorPremium.AskMargin.HasLivePrice = value;
        }

        public void UnsubscribeUpdates()
        {
            // Disposes only the current subscription, so the SerialDisposable stays usable and
            // SubscribeUpdates can run again. Dispose disposes the SerialDisposable itself.
            _tenorPremiumUpdates.Disposable?.Dispose();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _tenorPremiumUpdates.Dispose();
            }

            _disposed = true;
        }
    }
}
