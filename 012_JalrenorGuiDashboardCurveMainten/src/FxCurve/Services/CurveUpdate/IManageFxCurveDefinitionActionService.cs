/*
 * Separate admin action service type for ManageFxCurveDefinitionAction, so FX curve definition
 * actions are injected on their own.
 */
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;

public interface IManageFxCurveDefinitionActionService : IAdminApiActionService<ManageFxCurveDefinitionAction>
{
}
