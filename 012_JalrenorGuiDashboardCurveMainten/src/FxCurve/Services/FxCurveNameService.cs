/*
 * Produces the suggested FX curve name each time the base or quote currency changes, giving an
 * empty string while either currency is unset.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using System;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services
{
    public class FxCurveNameService : IFxCurveNameService
    {
        public IObservable<string> ObserveCurrencies(FxCurveViewModel viewModel)
        {
            return viewModel.ObservePropertiesChanged(
                    vm => vm.BaseCurrencyCode,
                    vm => vm.QuoteCurrencyCode)
                .Select(vm => GetCurveName(vm.BaseCurrencyCode, vm.QuoteCurrencyCode));
        }

        private static string GetCurveName(CurrencyCodeItem baseCcy, CurrencyCodeItem quoteCcy)
        {
            if (baseCcy == null || quoteCcy == null)
            {
                return string.Empty;
            }

            // The codes are joined with no separator, so base EUR and quote USD give FX_EURUSD.
            return $"FX_{baseCcy.Code}{quoteCcy.Code}";
        }
    }
}
