/*
 * Accepts a value only if it is a CurrencyCodeItem instance; null or any other type fails with
 * "Currency Required".
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class CurrencyCodeValidationRule : IValidationRule
    {
        private const string ErrorText = "Currency Required";

        public ValidationResult Validate(object value)
        {
            return value is CurrencyCodeItem
                ? ValidationResult.ValidResult
                : new ValidationResult(false, ErrorText);
        }
    }
}
