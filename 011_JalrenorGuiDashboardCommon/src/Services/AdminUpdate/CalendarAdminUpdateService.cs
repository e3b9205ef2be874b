using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

/// <summary>
/// Binds the generic admin update service to Calendar so it can be injected through ICalendarAdminUpdateService.
/// </summary>
[ExcludeFromCodeCoverage]
public class CalendarAdminUpdateService(IAdminApiServiceClient adminApiServiceClient, ILoggerFactory loggerFactory)
    : AdminUpdateService<Calendar>(adminApiServiceClient, loggerFactory), ICalendarAdminUpdateService;
