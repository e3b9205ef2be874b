using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to FxCurvePipsBuffer so it can be injected through IFxCurvePipsBufferUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class FxCurvePipsBufferUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<FxCurvePipsBuffer>(adminApiServiceClient, loggerFactory), IFxCurvePipsBufferUpdateService;
