/*
 * Wraps a currency code for the FX curve currency lists, exposing its id and code text and
 * carrying an IsNew flag set by whoever constructs it.
 */
using Jalrenor.DataContracts;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels
{
    public class CurrencyCodeItem : BindableBase
    {
        private readonly string _code;

        public CurrencyCodeItem(CurrencyCode currencyCode, bool isNew = false)
        {
            CurrencyCode = currencyCode;
            IsNew = isNew;

            // Code is copied once here, so it does not follow later changes to the wrapped
            // contract, while Id reads through to it on each call.
            Code = currencyCode.Code;
        }

        public CurrencyCode CurrencyCode { get; }

        public bool IsNew { get; }

        public int Id => CurrencyCode.Id;

        public string Code
        {
            get => _code;
            init
            {
                _code = value;
                RaisePropertyChanged(nameof(Code));
            }
        }
    }
}
