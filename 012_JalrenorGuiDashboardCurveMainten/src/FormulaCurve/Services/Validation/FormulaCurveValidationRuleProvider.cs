/*
 * Supplies the validation rules for the formula curve editor: a single PriceFormulaRule, keyed to
 * PriceFormula.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation.Rules;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation;

internal class FormulaCurveValidationRuleProvider : IFormulaCurveValidationRuleProvider
{
    private Dictionary<string, IList<IValidationRule>> ValidationRules { get; } = new();
    
    public Dictionary<string, IList<IValidationRule>> GetRules()
    {
        // The same dictionary is cleared and refilled on every call, so an earlier result held by
        // a caller is changed too, and each call creates new rule instances.
        ValidationRules.Clear();
        // Rules are keyed by the validated property name.
        ValidationRules.Add(nameof(FormulaCurveViewModel.PriceFormula), [
            new PriceFormulaRule()
        ]);
        
        return ValidationRules;
    }
}
