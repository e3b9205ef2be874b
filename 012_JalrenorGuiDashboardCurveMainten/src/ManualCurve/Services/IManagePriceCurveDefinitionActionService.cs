/*
 * Separate admin action service type for ManagePriceCurveDefinitionAction, so it can be injected
 * on its own.
 */
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IManagePriceCurveDefinitionActionService : IAdminApiActionService<ManagePriceCurveDefinitionAction>
{
}
