/*
 * Adds to IValidationRule an Initialize step that takes an optional price curve definition id,
 * null by default.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules;

public interface IDuplicateNameValidationRule : IValidationRule
{
    void Initialize(int? priceCurveDefinitionId = null);
}
