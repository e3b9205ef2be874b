/*
 * Workflow action service for curve actions; all its behaviour comes from the generic admin API
 * action service base, specialised to CurveWorkflowAction and built on the admin API client.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

[ExcludeFromCodeCoverage]
public class CurveWorkflowActionService(IAdminApiServiceClient adminApiServiceClient)
    : AdminApiActionService<CurveWorkflowAction>(adminApiServiceClient), ICurveWorkflowActionService;
