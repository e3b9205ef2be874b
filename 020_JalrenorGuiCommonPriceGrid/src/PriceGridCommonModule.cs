/*
 * Registers the shared price grid services with the dependency container when the module loads.
 * Services that keep no per-grid fields are singletons: the setting and publisher observers, the
 * premium updater, cell grouping and tree expansion. Services that hold a band, registered sources
 * or their own subscriptions are transient, so each grid, band or premium gets its own instance to
 * attach and dispose.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.Common.PriceGrid.Services.Grid;
using Jalrenor.Gui.Common.PriceGrid.Services.Premiums;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Common.PriceGrid;

/// <summary>
/// The price grid services the markets and daily pricing grids share. Per-grid, per-band and
/// per-cell services are transient.
/// </summary>
[ExcludeFromCodeCoverage]
public class PriceGridCommonModule : Module
{
    protected override void Load(IServiceCollection services)
    {
        services.AddTransient<ILivePriceStreamService, LivePriceStreamService>();
        // Adds a factory for the same pair alongside the transient registration, so a consumer can
        // create live price streams as it needs them.
        services.AddFactory<ILivePriceStreamService, LivePriceStreamService>();
        services.AddTransient<ILivePriceStreamSubscriptionService, LivePriceStreamSubscriptionService>();

        // Both observers hold only their injected dependencies, so one instance can serve every
        // band.
        services.AddSingleton<IPriceCurveSettingObserver, PriceCurveSettingObserver>();
        services.AddSingleton<ICurrentUserIsPublisherObserver, CurrentUserIsPublisherObserver>();
        // These two keep state for one band (the registered sources, the attached band), so they
        // have to stay transient.
        services.AddTransient<ICurveEditRegistrationService, CurveEditRegistrationService>();
        services.AddTransient<IToggleIsTradeableService, ToggleIsTradeableService>();

        // Each of these collects its subscriptions in its own disposable set, which is why they
        // are not shared.
        services.AddTransient<ITenorPremiumPresentationService, TenorPremiumPresentationService>();
        services.AddTransient<ITenorPremiumChangedService, TenorPremiumChangedService>();
        services.AddTransient<ITenorMarginsValidationService, TenorMarginsValidationService>();
        // These three have no fields, so one instance serves all grids.
        services.AddSingleton<ITenorPremiumViewModelUpdater, TenorPremiumViewModelUpdater>();
        services.AddSingleton<ITenorPremiumCellGroupingService, TenorPremiumCellGroupingService>();
        services.AddSingleton<ITenorTreeNodeExpansionService, TenorTreeNodeExpansionService>();

        base.Load(services);
    }
}
