/*
 * Injection key for the Calendar admin update service, implemented by CalendarAdminUpdateService.
 */
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

public interface ICalendarAdminUpdateService : IAdminUpdateService<Calendar>;
