/*
 * Returns string-keyed lists of validation rules; unlike the price curve provider, it takes no
 * definition id.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services.Validation;

public interface IFormulaCurveValidationRuleProvider
{
    Dictionary<string, IList<IValidationRule>> GetRules();
}
