/*
 * Splits manual curve definitions by their end-of-month roll action and hands each part to the
 * month-end roll validation service, returning its list of error messages.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.ServiceContracts.MonthEndRoll;

namespace Jalrenor.Gui.Dashboard.Common.Services.CurveValidation;

public class CurveValidationRulesService : ICurveValidationRulesService
{
    private readonly IMonthEndRollValidationService _monthEndRollValidationService;

    public CurveValidationRulesService(IMonthEndRollValidationService monthEndRollValidationService)
    {
        _monthEndRollValidationService = monthEndRollValidationService;
    }

    public List<string> ValidateFlatPriceCurves(IList<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions)
    {
        // Only curves rolled to a flat price curve are checked here; all others are left to
        // ValidateManualCurves.
        List<ManualCurveDefinition<MonthlyTenor>> flatPriceCurveDefinitions =
            manualCurveDefinitions.Where(curve => curve.EomRollAction == EomRollAction.SetToFlatPriceCurve).ToList();
        return _monthEndRollValidationService.ValidateFlatPriceCurves(flatPriceCurveDefinitions);
    }

    public List<string> ValidateManualCurves(IList<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions)
    {
        // The complement of the flat-price filter, so each definition goes to exactly one of the
        // two checks when both are called on the same list.
        List<ManualCurveDefinition<MonthlyTenor>> nonFlatPriceCurveDefinitions =
            manualCurveDefinitions.Where(curve => curve.EomRollAction != EomRollAction.SetToFlatPriceCurve).ToList();
        return _monthEndRollValidationService.ValidateManualCurvesLength(nonFlatPriceCurveDefinitions);
    }
}
