using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

/// <summary>
/// Binds the generic admin action service to SetSpreadMultiplier so it can be injected through ISetSpreadMultiplierActionService.
/// </summary>
[ExcludeFromCodeCoverage]
public class SetSpreadMultiplierActionService(IAdminApiServiceClient adminApiServiceClient)
    : AdminApiActionService<SetSpreadMultiplier>(adminApiServiceClient), ISetSpreadMultiplierActionService;
