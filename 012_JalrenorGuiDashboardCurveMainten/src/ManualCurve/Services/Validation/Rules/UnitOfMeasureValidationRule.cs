/*
 * Requires a set unit of measure. Null or a non-UnitOfMeasure value fails, and so does
 * UnitOfMeasure.Unspecified, all with "Unit of Measure Required".
 */
using System.Windows.Controls;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class UnitOfMeasureValidationRule : IValidationRule
    {
        private const string ErrorText = "Unit of Measure Required";

        public ValidationResult Validate(object value)
        {
            if (!(value is UnitOfMeasure uom))
            {
                return new ValidationResult(false, ErrorText);
            }

            // Any boxed UnitOfMeasure passes the type test, so this check rejects the unset value.
            if(uom == UnitOfMeasure.Unspecified)
            {
                return new ValidationResult(false, ErrorText);
            }

            return ValidationResult.ValidResult;
        }
    }
}
