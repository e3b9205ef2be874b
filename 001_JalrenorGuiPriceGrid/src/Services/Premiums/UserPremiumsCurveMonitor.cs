/*
 * Turns a list of tenor premium row view models into observable signals: whether any margin has
 * changed, whether any row has margin errors, and which row raised a spin, bid text or ask text
 * update. Each method walks the list once at subscription and subscribes to every row. It collects
 * those row subscriptions in one CompositeDisposable, which is disposed when the returned
 * subscription is disposed. None of the streams calls OnCompleted or OnError.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

internal class UserPremiumsCurveMonitor : IUserPremiumsCurveMonitor
{
    public IObservable<bool> MonitorChanges(IReadOnlyList<TenorPremiumViewModel> tenorPremiums)
    {
        return Observable.Create<bool>(
            obs =>
            {
                var disposables = new CompositeDisposable();

                foreach (var tenorShift in tenorPremiums)
                {
                    tenorShift
                        .ObservePropertyChanged(vm => vm.MarginChanged)
                        .Subscribe(
                            _ =>
                            {
                                // The flag is recomputed across all rows, not taken from the row
                                // that fired, so it turns false only after every row is back to
                                // unchanged.
                                var hasChanges = tenorPremiums.Any(cell => cell.MarginChanged);

                                // Unlike MonitorHasErrors, this method pushes no initial value of
                                // its own.
                                obs.OnNext(hasChanges);
                            })
                        .AddTo(disposables);
                }

                return Disposable.Create(
                    () =>
                    {
                        disposables.Dispose();
                    });
            });
    }

    public IObservable<bool> MonitorHasErrors(IReadOnlyList<TenorPremiumViewModel> tenorPremiums)
    {
        return Observable.Create<bool>(
            obs =>
            {
                var disposables = new CompositeDisposable();

                foreach (var tenorShift in tenorPremiums)
                {
                    tenorShift
                        .ObservePropertyChanged(vm => vm.HasMarginErrors)
                        .Subscribe(
                            _ =>
                            {
                                // Any row's change to HasMarginErrors republishes the combined
                                // state for the whole list.
                                ValidateAndPublishHasErrors(tenorPremiums, obs);
                            })
                        .AddTo(disposables);
                }

                // Publishes the current state right away, so subscribers know whether errors exist
                // before any row changes.
                ValidateAndPublishHasErrors(tenorPremiums, obs);

                return Disposable.Create(
                    () =>
                    {
                        disposables.Dispose();
                    });
            });
    }

    /// <summary>
    /// An empty list yields false; with three rows where one has HasMarginErrors set, it yields
    /// true.
    /// </summary>
    private static void ValidateAndPublishHasErrors(IEnumerable<TenorPremiumViewModel> tenorPremiums, IObserver<bool> obs)
    {
        // Check if any of the tenor shifts have errors
        var hasErrors = tenorPremiums.Any(tp => tp.HasMarginErrors);

        obs.OnNext(hasErrors);
    }

    public IObservable<TenorPremiumViewModel> MonitorSpinUpdate(
        IReadOnlyList<TenorPremiumViewModel> tenorPremiums)
    {
        return Observable.Create<TenorPremiumViewModel>(obs =>
        {
            var disposables = new CompositeDisposable();

            foreach (var tenorPremium in tenorPremiums)
            {
                // The update payload is ignored, and the row view model is emitted so the
                // subscriber knows which row was spun.
                tenorPremium.Model().MarginSpinUpdate
                    .Subscribe(
                        _ =>
                        {
                            obs.OnNext(tenorPremium);
                        })
                    .AddTo(disposables);
            }

            return Disposable.Create(
                () =>
                {
                    disposables.Dispose();
                });
        });
    }

    public IObservable<TenorPremiumViewModel> MonitorBidTextUpdate(
        IReadOnlyList<TenorPremiumViewModel> tenorMargins)
    {
        return Observable.Create<TenorPremiumViewModel>(obs =>
        {
            var disposables = new CompositeDisposable();

            foreach (var tenorMargin in tenorMargins)
            {
                // Follows the same pattern for bid margin text edits, emitting the row that raised
                // the update.
                tenorMargin.Model().BidMarginTextUpdate
                    .Subscribe(
                        _ =>
                        {
                            obs.OnNext(tenorMargin);
                        })
                    .AddTo(disposables);
            }

            return Disposable.Create(
                () =>
                {
                    disposables.Dispose();
                });
        });
    }

    public IObservable<TenorPremiumViewModel> MonitorAskTextUpdate(
        IReadOnlyList<TenorPremiumViewModel> tenorMargins)
    {
        return Observable.Create<TenorPremiumViewModel>(obs =>
        {
            var disposables = new CompositeDisposable();

            foreach (var tenorMargin in tenorMargins)
            {
                // Follows the same pattern for ask margin text edits.
                tenorMargin.Model().AskMarginTextUpdate
                    .Subscribe(
                        _ =>
                        {
                            obs.OnNext(tenorMargin);
                        })
                    .AddTo(disposables);
            }

            return Disposable.Create(
                () =>
                {
                    disposables.Dispose();
                });
        });
    }
}
