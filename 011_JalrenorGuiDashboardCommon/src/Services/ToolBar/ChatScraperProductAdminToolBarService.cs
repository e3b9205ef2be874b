/*
 * Product-admin toolbar service with no members of its own; AdminUpdateToolBarServiceBase supplies
 * all behavior, exposed here under IChatScraperProductAdminToolBarService.
 */
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public class ChatScraperProductAdminToolBarService(INavigationMenuEnabledService navigationMenuService) : AdminUpdateToolBarServiceBase(navigationMenuService), IChatScraperProductAdminToolBarService
{
}
