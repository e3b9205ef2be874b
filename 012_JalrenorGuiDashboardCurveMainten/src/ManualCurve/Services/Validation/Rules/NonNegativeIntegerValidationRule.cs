/*
 * Accepts only a boxed int of zero or more; null, other types and negatives fail with the error
 * text given at construction.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class NonNegativeIntegerValidationRule : IValidationRule
    {
        private readonly string _errorContent;

        public NonNegativeIntegerValidationRule(string errorContent)
        {
            _errorContent = errorContent;
        }

        public ValidationResult Validate(object value)
        {
            if (!(value is int inputIneger))
            {
                return new ValidationResult(false, _errorContent);
            }

            // Zero passes here, unlike in LotSizeValidationRule; -1 is the first failing value.
            if (inputIneger < 0)
            {
                return new ValidationResult(false, _errorContent);
            }
            return ValidationResult.ValidResult;
        }
    }
}
