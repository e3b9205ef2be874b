using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

/// <summary>
/// Binds the generic admin action service to SetCurvePublishingControls so it can be injected through ISetCurvePublishingControlsActionService.
/// </summary>
[ExcludeFromCodeCoverage]
public class SetCurvePublishingControlsActionService(IAdminApiServiceClient adminApiServiceClient)
    : AdminApiActionService<SetCurvePublishingControls>(adminApiServiceClient), ISetCurvePublishingControlsActionService;
