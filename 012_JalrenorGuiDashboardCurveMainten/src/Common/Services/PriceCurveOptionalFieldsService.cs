/*
 * Keeps a price curve's optional override values in step with the on/off flags in
 * ManualCurveOptionalFlags. Whenever one of those flags changes to false, the matching value on
 * PriceCurveViewModel is set back to null. Each flag gets its own property-change subscription,
 * and all of them go into one CompositeDisposable that the caller owns; disposing it stops every
 * reset. Turning a flag back to true restores nothing, so a cleared value stays null until it is
 * set again.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services
{
    internal class PriceCurveOptionalFieldsService : IPriceCurveOptionalFieldsService
    {
        public IDisposable SubscribeOptionalFieldChecks(ManualCurveOptionalFlags manualCurveOptionalFlags, PriceCurveViewModel priceCurve)
        {
            // Once returned, this composite belongs to the caller, who must dispose it when the
            // editor is done; until then the resets go on firing.
            var disposables = new CompositeDisposable();

            // The filter reads the flag from the emitted flags object, so only a change to false
            // clears MaxPeriodCount, and a change to true passes nothing on.
            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyMaxPeriodCount)
                .Where(vm => vm.ApplyMaxPeriodCount == false)
                .Subscribe(_ => priceCurve.MaxPeriodCount = null)
                .AddTo(disposables);

            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideUnitOfMeasure)
                .Where(vm => vm.ApplyOverrideUnitOfMeasure == false)
                .Subscribe(_ => priceCurve.OverrideUnitOfMeasure = null)
                .AddTo(disposables);

            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideLotSize)
            .Where(vm => vm.ApplyOverrideLotSize == false)
            .Subscribe(_ => priceCurve.OverrideLotSize = null)
            .AddTo(disposables);

            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideCurrency)
            .Where(vm => vm.ApplyOverrideCurrency == false)
            .Subscribe(_ => priceCurve.OverrideCurrencyCode = null)
            .AddTo(disposables);

            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideCurrencyDenominationFactor)
            .Where(vm => vm.ApplyOverrideCurrencyDenominationFactor == false)
            .Subscribe(_ => priceCurve.OverrideCurrencyDenominationFactor = null)
            .AddTo(disposables);

            // Density is the one flag tied to two values, so unit of volume and factor are cleared
            // together and neither is left set without the other.
            manualCurveOptionalFlags.ObservePropertyChanged(vm => vm.ApplyOverrideDensity)
            .Where(vm => vm.ApplyOverrideDensity == false)
            .Subscribe(_ =>
            {
                priceCurve.OverrideDensityUnitOfVolume = null;
                priceCurve.OverrideDensityFactor = null;
            })
            .AddTo(disposables);

            return disposables;

        }
    }
}
