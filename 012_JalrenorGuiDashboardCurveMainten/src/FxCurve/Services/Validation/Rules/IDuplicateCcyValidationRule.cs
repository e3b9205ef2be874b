/*
 * Separate IValidationRule type for the DuplicateCcy rule, so it is injected individually.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;

public interface IDuplicateCcyValidationRule : IValidationRule
{
}
