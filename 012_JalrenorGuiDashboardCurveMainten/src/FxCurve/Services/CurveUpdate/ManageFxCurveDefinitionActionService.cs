/*
 * Binds the generic admin action service to ManageFxCurveDefinitionAction, giving the FX curve
 * update flow an injectable way to send curve create and update actions through the admin API
 * client.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;

[ExcludeFromCodeCoverage]
public class ManageFxCurveDefinitionActionService(IAdminApiServiceClient adminApiServiceClient)
    : AdminApiActionService<ManageFxCurveDefinitionAction>(adminApiServiceClient), IManageFxCurveDefinitionActionService;
