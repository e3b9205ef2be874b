/*
 * Sends the currency editor's validation the Currency property's name and its current text each
 * time that property changes.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation
{
    public class CurrencyValidationPropertyObserver : IValidationPropertyObserver<CurrencyEditorViewModel>
    {
        public IObservable<ValidationProperty> ObserveValidationProperties(CurrencyEditorViewModel viewModel)
        {
            // nameof yields "Currency", the same key CurrencyRuleProvider registers its rules
            // under.
            return viewModel.ObservePropertyChanged(vm => vm.Currency)
                .Select(vm => new ValidationProperty(nameof(vm.Currency), vm.Currency));
        }
    }
}
