/*
 * Rejects a curve name already used by another definition in the snapshot, either as typed or in
 * its draft form. Initialize sets which definition id is being edited, so that curve's own name is
 * not counted. The name list is rebuilt from the snapshot on every Validate call, so it follows
 * changes to the snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Utils;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation.Rules
{
    public class DuplicateNameValidationRule : IDuplicateNameValidationRule
    {
        private const string ErrorText = "Duplicte Curve Name";
        private readonly IManualPriceCurveDefinitionsSnapshot _snapshot;
        private List<string> _curveNames;
        private int? _curveId;

        public DuplicateNameValidationRule(IManualPriceCurveDefinitionsSnapshot snapshot)
        {
            _snapshot = snapshot;
        }

        /// <summary>
        /// Null, the default, excludes no definition from the comparison.
        /// </summary>
        public void Initialize(int? priceCurveDefinitionId = null)
        {
            _curveId = priceCurveDefinitionId;
        }

        public ValidationResult Validate(object value)
        {
            // Non-string values, empty names and a missing snapshot list all pass; this rule
            // judges duplicates only.
            if(!(value is string curveName))
            {
                return ValidationResult.ValidResult;
            }

            if (string.IsNullOrEmpty(curveName))
            {
                return ValidationResult.ValidResult;
            }

            if (_snapshot.PriceCurveDefinitions == null)
            {
                return ValidationResult.ValidResult;
            }

            // remove same CurveId from validation.
            IEnumerable<PriceCurveDefinition> priceCurveDefinitions = _snapshot.PriceCurveDefinitions;
            if(_curveId != null)
            {
                priceCurveDefinitions = priceCurveDefinitions.Where(def => def.Id != _curveId.Value);
            }

            _curveNames = priceCurveDefinitions.Select(def => def.Name).ToList();

            // Example: with "Brent" held by another definition, entering " brent " fails, because
            // the entered name is trimmed and compared ignoring case.
            if (_curveNames.Exists(name => name.Equals(curveName.Trim(), System.StringComparison.InvariantCultureIgnoreCase)))
            {
                return new ValidationResult(false, ErrorText);
            }

            // The name also fails when another definition already holds its draft form as built by
            // CurveNameUtils.AppendDraft. This form is built from the untrimmed name.
            string duplicate = CurveNameUtils.AppendDraft(curveName);
            if (_curveNames.Exists(name => name.Equals(duplicate, System.StringComparison.InvariantCultureIgnoreCase)))
            {
                return new ValidationResult(false, ErrorText);
            }

            return ValidationResult.ValidResult;
        }
    }
}
