/*
 * Registers FX curve validation rules by view model property name. The currency pair rule and a
 * factory-made duplicate pair rule both run against values reported under QuoteCurrencyCode.
 * PeriodCount must pass a positive integer check, failing with the message Invalid Curve Length.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation.Rules;
using JetBrains.Annotations;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation;
[UsedImplicitly]
public class FxCurveRuleProvider : RuleProvider<FxCurveViewModel>
{
    public FxCurveRuleProvider(IServiceFactory<IDuplicateCcyPairValidationRule> duplicateCcyPairFactory)
    {
        ValidationRules.Add(
            nameof(FxCurveViewModel.QuoteCurrencyCode),
            [new CcyPairValidationRule(), duplicateCcyPairFactory.Create()]);
        ValidationRules.Add(
            nameof(FxCurveViewModel.PeriodCount),
            [new PositiveIntegerValidationRule("Invalid Curve Length")]);
    }
}
