using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to DynamicConfiguration so it can be injected through IDynamicConfigurationUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class DynamicConfigurationUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<DynamicConfiguration>(adminApiServiceClient, loggerFactory), IDynamicConfigurationUpdateService;
