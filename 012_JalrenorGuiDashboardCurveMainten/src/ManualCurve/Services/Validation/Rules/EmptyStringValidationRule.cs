/*
 * Fails for null, non-string values, empty strings and whitespace-only strings, using the error
 * text given at construction. For example, "  " trims to empty and fails.
 */
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class EmptyStringValidationRule : IValidationRule
    {
        private readonly string _errorContent;

        public EmptyStringValidationRule(string errorContent)
        {
            _errorContent = errorContent;
        }

        public ValidationResult Validate(object value)
        {
            // The as cast yields null for a non-string, so such values fail through the null
            // check.
            string curveName = value as string;
            if (string.IsNullOrEmpty(curveName))
            {
                return new ValidationResult(false, _errorContent);
            }
            if (curveName.Trim() == string.Empty)
            {
                return new ValidationResult(false, _errorContent);
            }
            return ValidationResult.ValidResult;
        }
    }
}
