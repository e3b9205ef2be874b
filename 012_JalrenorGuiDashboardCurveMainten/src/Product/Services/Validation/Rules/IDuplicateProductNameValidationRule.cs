/*
 * Adds to IValidationRule an Initialize step that takes an optional product definition id, null by
 * default.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation.Rules;

public interface IDuplicateProductNameValidationRule : IValidationRule
{
    void Initialize(int? productDefinitionId = null);
}
