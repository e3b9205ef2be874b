using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to PriceCurvePremium so it can be injected through IPriceCurvePremiumUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class PriceCurvePremiumUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<PriceCurvePremium>(adminApiServiceClient, loggerFactory), IPriceCurvePremiumUpdateService;
