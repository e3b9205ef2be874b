using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to FxCurveSetting so it can be injected through IFxCurveSettingUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class FxCurveSettingUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<FxCurveSetting>(adminApiServiceClient, loggerFactory), IFxCurveSettingUpdateService;
