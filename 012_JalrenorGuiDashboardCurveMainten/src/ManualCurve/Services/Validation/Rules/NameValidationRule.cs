/*
 * Rejects a name whose end, after trailing whitespace is trimmed, is "MANUAL" in any case under
 * the current culture. "Brent manual " fails, and so does "XMANUAL", since no word boundary is
 * needed; null and non-strings pass.
 */
using System;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class NameValidationRule : IValidationRule
    {
        public ValidationResult Validate(object value)
        {
            if (value is string curveName && !string.IsNullOrEmpty(curveName) && curveName.TrimEnd().EndsWith("MANUAL", StringComparison.CurrentCultureIgnoreCase))
            {
                return new ValidationResult(false, $"Name cannot end with 'MANUAL'");
            }
            return ValidationResult.ValidResult;
        }
    }
}
