using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to PriceCurveSetting so it can be injected through IPriceCurveSettingAdminUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class PriceCurveSettingAdminUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<PriceCurveSetting>(adminApiServiceClient, loggerFactory), IPriceCurveSettingAdminUpdateService;
