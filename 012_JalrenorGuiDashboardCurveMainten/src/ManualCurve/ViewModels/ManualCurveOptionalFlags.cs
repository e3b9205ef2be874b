/*
 * Bundles six bindable switches, each marking whether an optional curve setting such as a maximum
 * period count or an override of lot size, currency, denomination factor, unit of measure or
 * density is switched on. Each setter stores the value and notifies without an equality check. The
 * switches hold no values of their own; the editor view model exposes one instance next to the
 * curve whose fields they name.
 */
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels
{
    public class ManualCurveOptionalFlags : BindableBase
    {
        private bool _applyMaxPeriodCount;
        private bool _applyOverrideLotSize;
        private bool _applyOverrideCurrency;
        private bool _applyOverrideCurrencyDenominationFactor;
        private bool _applyOverrideUnitOfMeasure;
        private bool _applyOverrideDensity;

        /// <summary>
        /// Only the switch is stored; turning it off neither clears nor changes MaxPeriodCount on
        /// the curve, so the flag and the value have to be read together.
        /// </summary>
        public bool ApplyMaxPeriodCount
        {
            get => _applyMaxPeriodCount;
            set 
            {
                _applyMaxPeriodCount = value;
                RaisePropertyChanged(nameof(ApplyMaxPeriodCount));
            }
        }

        /// <summary>
        /// The same holds for each override switch: its value field on the curve keeps whatever it
        /// held when the switch changes.
        /// </summary>
        public bool ApplyOverrideUnitOfMeasure
        {
            get => _applyOverrideUnitOfMeasure;
            set
            {
                _applyOverrideUnitOfMeasure = value;
                RaisePropertyChanged(nameof(ApplyOverrideUnitOfMeasure));
            }
        }

        public bool ApplyOverrideLotSize
        {
            get => _applyOverrideLotSize;
            set 
            {
                _applyOverrideLotSize = value;
                RaisePropertyChanged(nameof(ApplyOverrideLotSize));
            }
        }

        public bool ApplyOverrideCurrency
        {
            get => _applyOverrideCurrency;
            set 
            {
                _applyOverrideCurrency = value;
                RaisePropertyChanged(nameof(ApplyOverrideCurrency));
            }
        }

        public bool ApplyOverrideCurrencyDenominationFactor
        {
            get => _applyOverrideCurrencyDenominationFactor;
            set
            {
                _applyOverrideCurrencyDenominationFactor = value;
                RaisePropertyChanged(nameof(ApplyOverrideCurrencyDenominationFactor));
            }
        }

        public bool ApplyOverrideDensity 
        {
            get => _applyOverrideDensity;
            set 
            {
                _applyOverrideDensity = value;
                RaisePropertyChanged(nameof(ApplyOverrideDensity));
            }
        }
    }
}
