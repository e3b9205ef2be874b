/*
 * Accepts only boxed int values above zero; anything else, including null, zero, negatives, longs
 * or numeric strings, fails with the error text given at construction.
 */
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation.Rules;

public class PositiveIntegerValidationRule : IValidationRule
{
    private readonly string _errorContent;

    public PositiveIntegerValidationRule(string errorContent)
    {
        _errorContent = errorContent;
    }

    public ValidationResult Validate(object value)
    {
        if (value is not int sValue) return new ValidationResult(false, _errorContent);
        return sValue > 0 ? ValidationResult.ValidResult : new ValidationResult(false, _errorContent);
    }
}
