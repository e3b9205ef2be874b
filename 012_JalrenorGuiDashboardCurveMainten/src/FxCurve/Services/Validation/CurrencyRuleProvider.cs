/*
 * Registers the validation rules for the currency editor's Currency property: a length rule and a
 * duplicate check, the second created through the injected factory for each provider.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation
{
    public class CurrencyRuleProvider : RuleProvider<CurrencyEditorViewModel>
    {
        public CurrencyRuleProvider(IServiceFactory<IDuplicateCcyValidationRule> duplicateCcyFactory)
        {
            // The key "Currency" equals the property name that CurrencyValidationPropertyObserver
            // reports.
            ValidationRules.Add(
                "Currency",
                [
                    new CcyLengthValidationRule(),
                    duplicateCcyFactory.Create(),
                ]);
        }
    }
}
