/*
 * Checks that a currency code has three characters after trimming. " usd " passes, "US" fails with
 * InvalidCcyLength, and any non-string value, null included, counts as valid.
 */
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.Validation.Rules;

public class CcyLengthValidationRule : IValidationRule
{
    public const string InvalidCcyLength = "Invalid Ccy Length";

    public ValidationResult Validate(object value)
    {
        if (value is not string ccy)
        {
            return ValidationResult.ValidResult;
        }

        return ccy.Trim().Length != 3
            ? new ValidationResult(false, InvalidCcyLength)
            : ValidationResult.ValidResult;
    }
}
