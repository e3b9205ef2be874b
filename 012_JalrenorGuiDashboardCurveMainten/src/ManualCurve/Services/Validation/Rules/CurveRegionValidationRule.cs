/*
 * Requires a chosen curve region. A non-CurveRegion value, null included, fails, and so does
 * CurveRegion.Unspecified, both with the same error.
 */
using System.Windows.Controls;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class CurveRegionValidationRule : IValidationRule
    {
        private const string ErrorText = "Curve Region Required";

        public ValidationResult Validate(object value)
        {
            if (!(value is CurveRegion curveRegion))
            {
                return new ValidationResult(false, ErrorText);
            }

            // Any boxed CurveRegion passes the type test, so this check is what rejects the unset
            // value.
            if (curveRegion == CurveRegion.Unspecified)
            {
                return new ValidationResult(false, ErrorText);
            }

            return ValidationResult.ValidResult;
        }
    }
}
