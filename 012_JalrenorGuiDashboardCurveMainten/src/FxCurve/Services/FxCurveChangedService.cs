/*
 * Reports whether the FX curve being edited differs from the saved values it was opened with.
 * Changes to base currency, quote currency and period count are merged into one stream of the view
 * model. Each emission is compared against the ids and period count captured when ObserveChanged
 * was called, and true or false is pushed to the subscriber. The saved values never change for the
 * life of the returned observable, so a newly loaded definition needs a new call.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using System;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services
{
    public class FxCurveChangedService : IFxCurveChangedService
    {
        public IObservable<bool> ObserveChanged(FxCurveViewModel viewModel, int? baseCurrencyId, int? quoteCurrencyId, int periodCount)
        {
            // Observable.Create subscribes to the property streams only when a caller subscribes,
            // and the returned action disposes that inner subscription when the caller
            // unsubscribes.
            return Observable.Create<bool>(
                obs =>
                    {
                        IDisposable subscription = MergePropertyChanges(viewModel).Subscribe(
                            vm =>
                                {
                                    bool changed = CalculateChanged(vm, baseCurrencyId, quoteCurrencyId, periodCount);
                                    obs.OnNext(changed);
                                });

                        return () => { subscription.Dispose(); };
                    });
        }

        private static IObservable<FxCurveViewModel> MergePropertyChanges(FxCurveViewModel viewModel)
        {
            return Observable.Merge(
                Observable.Merge(
                        viewModel.ObservePropertyChanged(vm => vm.BaseCurrencyCode),
                        viewModel.ObservePropertyChanged(vm => vm.QuoteCurrencyCode)),
                viewModel.ObservePropertyChanged(vm => vm.PeriodCount));
        }

        /// <summary>
        /// Checks in order base, quote, period count, and returns true at the first difference.
        /// </summary>
        private static bool CalculateChanged(
            FxCurveViewModel viewModel,
            int? baseCurrencyId,
            int? quoteCurrencyId,
            int periodCount)
        {
            // An unset currency gives a null id, so it matches a null saved id and differs from
            // any real one; for example, saved base 5 with the currency cleared compares null with
            // 5 and returns true.
            if (viewModel.BaseCurrencyCode?.Id != baseCurrencyId)
            {
                return true;
            }

            if (viewModel.QuoteCurrencyCode?.Id != quoteCurrencyId)
            {
                return true;
            }

            // PeriodCount is nullable while the saved count is not, so a cleared period count
            // always counts as changed.
            return viewModel.PeriodCount != periodCount;
        }
    }
}
