/*
 * Premiums-editor toolbar service with no members of its own; AdminUpdateToolBarServiceBase
 * provides all behavior and is given the injected navigation-menu service.
 */
using DJMJ.Extensions.DependencyInjection.Property.Library.Attributes;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

public class PremiumsEditorToolBarService : AdminUpdateToolBarServiceBase, IPremiumsEditorToolBarService
{
    public PremiumsEditorToolBarService(INavigationMenuEnabledService navigationMenuService)
        : base(navigationMenuService)
    {
    }
}
