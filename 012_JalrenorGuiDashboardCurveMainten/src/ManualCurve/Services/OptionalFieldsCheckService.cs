/*
 * Keeps a manual price curve's optional override values in step with their on/off flags: whenever
 * a flag turns false, the matching value on the curve view model is set back to null. Each flag
 * gets its own subscription, built from a property-change stream that is filtered to the false
 * state. All subscriptions are collected into one disposable that the caller owns and must dispose
 * to stop the clearing.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services
{
    internal class OptionalFieldsCheckService : IOptionalFieldsCheckService
    {
        public IDisposable SubscribeOptionalFieldChecks(ManualCurveOptionalFlags manualCurveOptionalFlags,
            ManualPriceCurveViewModel manualPriceCurve)
        {
            // Owns every subscription made below, so a single Dispose on the returned object tears
            // all of them down together.
            var compositeDisposable = new CompositeDisposable();

            // Only a change to false passes the filter; turning a flag on leaves the curve value
            // alone, so the user enters it afresh.
            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyMaxPeriodCount)
                .Where(vm => !vm.ApplyMaxPeriodCount)
                .Subscribe(_ => manualPriceCurve.MaxPeriodCount = null)
                .AddTo(compositeDisposable);

            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideUnitOfMeasure)
                .Where(vm => !vm.ApplyOverrideUnitOfMeasure)
                .Subscribe(_ => manualPriceCurve.OverrideUnitOfMeasure = null)
                .AddTo(compositeDisposable);

            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideLotSize)
                .Where(vm => !vm.ApplyOverrideLotSize)
                .Subscribe(_ => manualPriceCurve.OverrideLotSize = null)
                .AddTo(compositeDisposable);

            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideCurrency)
                .Where(vm => !vm.ApplyOverrideCurrency)
                .Subscribe(_ => manualPriceCurve.OverrideCurrencyCode = null)
                .AddTo(compositeDisposable);

            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideCurrencyDenominationFactor)
                .Where(vm => !vm.ApplyOverrideCurrencyDenominationFactor)
                .Subscribe(_ => manualPriceCurve.OverrideCurrencyDenominationFactor = null)
                .AddTo(compositeDisposable);

            // The density flag covers two values, so turning it off clears both the unit of volume
            // and the factor in one handler.
            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideDensity)
                .Where(vm => !vm.ApplyOverrideDensity)
                .Subscribe(_ =>
                {
                    manualPriceCurve.OverrideDensityUnitOfVolume = null;
                    manualPriceCurve.OverrideDensityFactor = null;
                })
                .AddTo(compositeDisposable);

            // The subscriptions stay live until the caller disposes this; dropping it without
            // disposal leaves the curve being cleared on later flag changes.
            return compositeDisposable;
        }
    }
}
