using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to PublisherTenorPremium so it can be injected through IPublisherTenorPremiumUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class PublisherTenorPremiumUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<PublisherTenorPremium>(adminApiServiceClient, loggerFactory), IPublisherTenorPremiumUpdateService;
