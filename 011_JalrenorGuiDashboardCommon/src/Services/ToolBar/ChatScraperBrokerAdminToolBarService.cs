/*
 * Broker-admin toolbar service that adds no members: AdminUpdateToolBarServiceBase supplies all
 * behavior, exposed here under IChatScraperBrokerAdminToolBarService and handed the injected
 * navigation-menu service.
 */
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public class ChatScraperBrokerAdminToolBarService : AdminUpdateToolBarServiceBase, IChatScraperBrokerAdminToolBarService
{
    public ChatScraperBrokerAdminToolBarService(INavigationMenuEnabledService navigationMenuService)
        : base(navigationMenuService)
    {
    }
}
