/*
 * Two validations over manual curve definitions with monthly tenors. Each returns a list of
 * message strings rather than throwing.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.Common.Services.CurveValidation;

public interface ICurveValidationRulesService {
    List<string> ValidateFlatPriceCurves(IList<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions);
    List<string> ValidateManualCurves(IList<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions);
}
