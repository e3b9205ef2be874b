/*
 * Registers the dashboard layout's controls, error dialog view, menu providers, view-model
 * controllers and toolbar service in a Microsoft.Extensions.DependencyInjection container when the
 * module loads. Every registration uses AddSingleton, so each resolution from one container
 * returns the same shared instance. The base Load runs first, then the registrations, and
 * AddPropertyInjectedServices is called last.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using Jalrenor.Gui.Dashboard.Layout.Services;
using Jalrenor.Gui.Dashboard.Layout.Controls;
using Jalrenor.Gui.Dashboard.Layout.Views;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Dashboard.Layout
{
    [ExcludeFromCodeCoverage]
    public class LayoutModule : Module
    {
        protected override void Load(IServiceCollection services)
        {
            // Runs the base module's loading before any of this module's own registrations are
            // added.
            base.Load(services);

            // These types are registered as concrete classes, so consumers must ask for the class
            // itself. Asking for an interface will not resolve them.
            services.AddSingleton<ToolBarMenuControl>();
            services.AddSingleton<NavigationBarControl>();
            services.AddSingleton<ToolBarMenuProgressControl>();
            services.AddSingleton<ErrorMessageDialogView>();
            services.AddSingleton<FooterControl>();
            
            
            // From here on, each interface is mapped to one implementation. Consumers resolve
            // these by the interface type.
            services.AddSingleton<IDashboardMenuProvider, DashboardMenuProvider>();
            services.AddSingleton<INavigationMenuItemsProvider, NavigationMenuItemsProvider>();
            
            services.AddSingleton<IToolBarHeaderViewModelController, ToolBarHeaderViewModelController>();
            services.AddSingleton<IToolBarMenuViewModelController, ToolBarMenuViewModelController>();
            services.AddSingleton<IUserPermissionMenuItemsProvider, UserPermissionMenuItemsProvider>();
            services.AddSingleton<INavigationBarViewModelController, NavigationBarViewModelController>();
            services.AddSingleton<IToolBarMenuProgressViewModelController, ToolBarMenuProgressViewModelController>();
            services.AddSingleton<IFooterViewModelController, FooterViewModelController>();
            
            services.AddSingleton<IToolBarService, ToolBarService>();
            // Kept as the last call, after every registration above.
            services.AddPropertyInjectedServices();
        }
    }
}
