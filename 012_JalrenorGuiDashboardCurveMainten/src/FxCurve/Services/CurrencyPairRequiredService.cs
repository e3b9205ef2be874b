/*
 * Turns changes to an FX curve's base or quote currency into a stream of flags that is true while
 * either currency is still unset.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using System;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services
{
    public class CurrencyPairRequiredService : ICurrencyPairRequiredService
    {
        public IObservable<bool> ObserveCurrencyPairRequired(FxCurveViewModel viewModel)
        {
            // Each emission rereads both properties, so setting base alone still gives true until
            // quote is also chosen.
            return viewModel.ObservePropertiesChanged(
                    vm => vm.BaseCurrencyCode,
                    vm => vm.QuoteCurrencyCode)
                .Select(vm => vm.BaseCurrencyCode == null || vm.QuoteCurrencyCode == null);
        }
    }
}
