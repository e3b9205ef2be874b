/*
 * Holds the editable fields of one FX curve: name, base and quote currency, and period count. It
 * raises PropertyChanged on every set, so the change, name and pair-required streams that watch
 * these properties can react.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels
{
    public class FxCurveViewModel : DialogViewModelBase
    {
        private string _name;
        private CurrencyCodeItem _baseCurrencyCode;
        private CurrencyCodeItem _quoteCurrencyCode;
        private int? _periodCount;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Null means no currency is chosen, which makes the suggested name empty and the pair flag
        /// true.
        /// </summary>
        public CurrencyCodeItem BaseCurrencyCode
        {
            get => _baseCurrencyCode;
            set
            {
                _baseCurrencyCode = value;
                RaisePropertyChanged(nameof(BaseCurrencyCode));
            }
        }

        public CurrencyCodeItem QuoteCurrencyCode
        {
            get => _quoteCurrencyCode;
            set
            {
                _quoteCurrencyCode = value;
                RaisePropertyChanged(nameof(QuoteCurrencyCode));
            }
        }

        /// <summary>
        /// PeriodCount is nullable so a cleared form can hold no value; FxCurveChangedService
        /// treats null as different from any saved count.
        /// </summary>
        public int? PeriodCount
        {
            get => _periodCount;
            set
            {
                _periodCount = value;
                RaisePropertyChanged(nameof(PeriodCount));
            }
        }
    }
}
