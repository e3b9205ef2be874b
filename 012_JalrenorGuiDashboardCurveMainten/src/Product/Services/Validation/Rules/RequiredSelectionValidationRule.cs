using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.Services.Validation.Rules;

/// <summary>
/// Validates that a required combo box selection must not be null.
/// </summary>
/// <param name="errorContent"></param>
public class RequiredSelectionValidationRule(string errorContent) : IValidationRule
{
    /// <summary>
    /// Validates that the selected value is not null.
    /// </summary>
    /// <param name="value">Selected value from the combo box.</param>
    /// <returns>Validation result indicating success or failure.</returns>
    public ValidationResult Validate(object value)
    {
        // Only fail when the combo box has no selection.
        if (value == null)
        {
            return new ValidationResult(false, errorContent);
        }

        // Any non-null value passes, including an empty string or zero. Null is the only value
        // treated as no selection.
        return ValidationResult.ValidResult;
    }
}
