/*
 * Requires a boxed int greater than zero: 1 passes, while 0 and negatives fail. Null or any other
 * numeric type, such as a double or long, fails too.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class LotSizeValidationRule : IValidationRule
    {
        private const string ErrorText = "Lot Size must be greater than 0";

        public ValidationResult Validate(object value)
        {
            if (!(value is int lotSize))
            {
                return new ValidationResult(false, ErrorText);
            }

            if (lotSize <= 0)
            {
                return new ValidationResult(false, ErrorText);
            }

            return ValidationResult.ValidResult;
        }
    }
}
