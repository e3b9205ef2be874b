using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to User so it can be injected through IUserChatTenorsAdminUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class UserChatTenorsAdminUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<User>(adminApiServiceClient, loggerFactory), IUserChatTenorsAdminUpdateService;
