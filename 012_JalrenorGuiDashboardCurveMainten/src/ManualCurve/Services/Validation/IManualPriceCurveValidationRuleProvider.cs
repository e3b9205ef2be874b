/*
 * Returns string-keyed lists of validation rules; the price curve definition id is optional and
 * defaults to null.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation;

public interface IManualPriceCurveValidationRuleProvider
{
    Dictionary<string, IList<IValidationRule>> GetRules(int? priceCurveDefinitionId = null);
}
