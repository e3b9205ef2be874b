/*
 * Registers the markets dashboard types with the service collection when the module loads. The ten
 * page views and two services are singletons, so each is built once and then shared. The other
 * services and the dashboard controller are transient. A transient controller is therefore
 * resolved at the moment each view is built, and that view keeps it.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Markets.Controllers;
using Jalrenor.Gui.Dashboard.Markets.Services;
using Jalrenor.Gui.Dashboard.Markets.Views;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.Markets;

/// <summary>
/// Provides dependency injection registration for the markets dashboard modules.
/// </summary>
[ExcludeFromCodeCoverage] // registration code do not need unit testing
public class MarketsModule : Module
{
    protected override void Load(IServiceCollection services)
    {
        base.Load(services);

        // Each view's constructor runs once, sets its DataContext to the view model of the
        // controller it received, and stamps its own page number on it.
        services.AddSingleton<MarketsView1>();
        services.AddSingleton<MarketsView2>();
        services.AddSingleton<MarketsView3>();
        services.AddSingleton<MarketsView4>();
        services.AddSingleton<MarketsView5>();
        services.AddSingleton<MarketsView6>();
        services.AddSingleton<MarketsView7>();
        services.AddSingleton<MarketsView8>();
        services.AddSingleton<MarketsView9>();
        services.AddSingleton<MarketsView10>();
        services.AddSingleton<IScratchPadInfoConfirmationService, ScratchPadInfoConfirmationService>();
        services.AddSingleton<IDashboardPanelsLayoutService, DashboardPanelsLayoutService>();

        // Transient: a new instance is created on every resolution.
        services.AddTransient<IScratchPadInfoService, ScratchPadInfoService>();
        services.AddTransient<IDispatcherExecutionService, DispatcherExecutionService>();
        services.AddTransient<IRemovePriceBandService, RemovePriceBandService>();
        services.AddTransient<IMarketsDashboardService, MarketsDashboardService>();
        services.AddTransient<IMarketsDashboardController, MarketsDashboardController>();

        services.AddFactory<IRemovePriceBandService, RemovePriceBandService>();

        services.AddPropertyInjectedServices();
    }
}
