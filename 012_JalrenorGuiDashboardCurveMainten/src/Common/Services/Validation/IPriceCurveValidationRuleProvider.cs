/*
 * Returns string-keyed lists of validation rules; the definition id is optional and defaults to
 * null.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services.Validation;

public interface IPriceCurveValidationRuleProvider
{
    Dictionary<string, IList<IValidationRule>> GetRules(int? priceCurveDefinitionId = null);
}
