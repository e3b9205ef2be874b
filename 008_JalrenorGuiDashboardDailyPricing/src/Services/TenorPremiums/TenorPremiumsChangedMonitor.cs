/*
 * Turns margin events from individual rows into single streams that name the row that changed. On
 * subscription, each of the three methods enumerates the given view models and subscribes to one
 * event stream on the model that Model() returns for each. It then emits the view model itself
 * whenever that stream fires, ignoring the event value. All inner subscriptions are held in one
 * CompositeDisposable, so disposing the returned subscription detaches from every row at once.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums.Calculators;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums
{
    internal class TenorPremiumsChangedMonitor : ITenorPremiumsChangedMonitor
    {
        [Inject] public ITenorPremiumsContinuityCalculator TenorPremiumsContinuityCalculator { get; set; }

        public IObservable<TenorPremiumViewModel> MonitorSpinUpdate(IEnumerable<TenorPremiumViewModel> tenorPremiums) =>
            Observable.Create<TenorPremiumViewModel>(
                obs =>
                {
                    var disposables = new CompositeDisposable();

                    // The sequence is enumerated anew for each subscriber, so rows added later are
                    // only seen by a new subscription.
                    foreach (var tenorPremium in tenorPremiums)
                    {
                        // Only notifications are forwarded; completion of one row's stream does
                        // not end the combined stream.
                        tenorPremium.Model().MarginSpinUpdate.Subscribe(_ => obs.OnNext(tenorPremium))
                           .AddTo(disposables);
                    }

                    return Disposable.Create(() => disposables.Dispose());
                });

        public IObservable<TenorPremiumViewModel> MonitorBidTextUpdate(IEnumerable<TenorPremiumViewModel> tenorMargins) =>
            Observable.Create<TenorPremiumViewModel>(
                obs =>
                {
                    var disposables = new CompositeDisposable();

                    foreach (var tenorMargin in tenorMargins)
                    {
                        // Same pattern as MonitorSpinUpdate, fed by the bid text edits.
                        tenorMargin.Model().BidMarginTextUpdate.Subscribe(_ => obs.OnNext(tenorMargin))
                           .AddTo(disposables);
                    }

                    return Disposable.Create(() => disposables.Dispose());
                });

        public IObservable<TenorPremiumViewModel> MonitorAskTextUpdate(IEnumerable<TenorPremiumViewModel> tenorMargins) =>
            Observable.Create<TenorPremiumViewModel>(
                obs =>
                {
                    var disposables = new CompositeDisposable();

                    foreach (var tenorMargin in tenorMargins)
                    {
                        tenorMargin.Model().AskMarginTextUpdate.Subscribe(_ => obs.OnNext(tenorMargin))
                           .AddTo(disposables);
                    }

                    return Disposable.Create(() => disposables.Dispose());
                });
    }
}
