using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

/// <summary>
/// Binds the generic admin action service to AssumeCurveOwnership so it can be injected through IAssumeCurveOwnershipActionService.
/// </summary>
[ExcludeFromCodeCoverage]
public class AssumeCurveOwnershipActionService(IAdminApiServiceClient adminApiServiceClient)
    : AdminApiActionService<AssumeCurveOwnership>(adminApiServiceClient), IAssumeCurveOwnershipActionService;
