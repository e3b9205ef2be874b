/*
 * Turns FX curve view model changes into one merged stream of named values for validation. A
 * change to PeriodCount emits its value under PeriodCount. A change to either currency code emits
 * a tuple of both codes under QuoteCurrencyCode, so the pair rules registered for that name see
 * both sides together.
 */
using System;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using JetBrains.Annotations;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation;
[UsedImplicitly]
public class FxCurveValidationPropertyObserver : IValidationPropertyObserver<FxCurveViewModel>
{
    public IObservable<ValidationProperty> ObserveValidationProperties(FxCurveViewModel viewModel)
    {
        return Observable.Merge(
            ObservePeriodCount(viewModel),
            ObserveCcyPair(viewModel));
    }

    private static IObservable<ValidationProperty> ObserveCcyPair(FxCurveViewModel viewModel)
    {
        return viewModel.ObservePropertiesChanged(
                            vm => vm.BaseCurrencyCode,
                            vm => vm.QuoteCurrencyCode)
                        .Select(vm => new ValidationProperty(nameof(FxCurveViewModel.QuoteCurrencyCode),
                            Tuple.Create(vm.BaseCurrencyCode?.Code, vm.QuoteCurrencyCode?.Code)));
    }

    private static IObservable<ValidationProperty> ObservePeriodCount(FxCurveViewModel viewModel)
    {
        return viewModel.ObservePropertyChanged(vm => vm.PeriodCount)
                        .Select(vm => new ValidationProperty(nameof(FxCurveViewModel.PeriodCount), vm.PeriodCount));
    }
}
