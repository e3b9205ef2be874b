/*
 * Calendar admin toolbar service; all Update/Undo, validation and navigation behavior comes
 * unchanged from AdminUpdateToolBarServiceBase.
 */
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar
{
  public class CalendarAdminToolBarService : AdminUpdateToolBarServiceBase, ICalendarAdminToolBarService
  {
    public CalendarAdminToolBarService(INavigationMenuEnabledService navigationMenuService) : base(navigationMenuService)
    {
    }
  }
}
