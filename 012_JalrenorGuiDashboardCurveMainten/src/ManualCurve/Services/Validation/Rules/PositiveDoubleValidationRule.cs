/*
 * Treats the value as optional: null passes and a double greater than zero passes. Any other type,
 * a boxed int included, or a double of zero or less fails with the constructor's error text.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class PositiveDoubleValidationRule : IValidationRule
    {
        string _errorContent;
        public PositiveDoubleValidationRule(string errorContent)
        {
            this._errorContent = errorContent;
        }

        public ValidationResult Validate(object value)
        {
            if(value == null)
            {
                return ValidationResult.ValidResult;
            }

            if (value is double v)
            {
                // Writing !(v > 0) rather than v <= 0 also rejects NaN, since every comparison
                // with NaN is false.
                if (!(v > 0))
                {
                    return new ValidationResult(false, this._errorContent);
                }
                return ValidationResult.ValidResult;
            }
            return new ValidationResult(false, this._errorContent);
        }
    }
}
