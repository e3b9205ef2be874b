/*
 * Registers the curve settings screen's view, controllers and services with the dependency
 * injection container when Load runs. The view, data source, grid builder, view model provider and
 * controller, tenor premiums lookup, calculator and update services are singletons, so one
 * instance is shared by all consumers in the container. Several filter services, the border brush
 * services, the grid refresh and grid update services, the undo service and the price and FX
 * publisher controllers are transient, so each resolution creates a new instance. Consumers
 * resolve these by interface, except the view, which is registered as its own type.
 */
using Jalrenor.Gui.CurveSettings.Controllers;
using Jalrenor.Gui.CurveSettings.Services;
using Jalrenor.Gui.CurveSettings.Services.Calculators;
using Jalrenor.Gui.CurveSettings.Services.Collection;
using Jalrenor.Gui.CurveSettings.Services.DataSource;
using Jalrenor.Gui.CurveSettings.Services.Filter;
using Jalrenor.Gui.CurveSettings.Services.GridBuilder;
using Jalrenor.Gui.CurveSettings.Services.GridUpdate;
using Jalrenor.Gui.CurveSettings.Services.Premiums;
using Jalrenor.Gui.CurveSettings.Views;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.Common.Services;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.CurveSettings
{
    [ExcludeFromCodeCoverage]
    public class CurveSettingsModule : Module
    {
        protected override void Load(IServiceCollection services)
        {
            // As a singleton, one view is created and reused, and its constructor pulls in the
            // singleton ICurveSettingsViewModelController registered below, so the view stays
            // bound to that one controller's ViewModel.
            services.AddSingleton<PublicationSettingsView>();
            services.AddSingleton<ICurvePublisherDataSource, CurvePublisherDataSource>();
            services.AddSingleton<ICurveSettingsGridBuilder, CurveSettingsGridBuilder>();
            services.AddSingleton<ICurveGroupFilterProvider, CurveGroupFilterProvider>();
            services.AddSingleton<ICurvePublisherRowsFilterService, CurvePublisherRowsFilterService>();
            // These three are transient while the filter provider and rows filter service above
            // are singletons; a transient injected into a singleton lives as long as that
            // singleton does.
            services.AddTransient<ICurveGroupFilterSelectionService, CurveGroupFilterSelectionService>();
            services.AddTransient<IFilterSubscriptionsService, FilterSubscriptionsService>();
            services.AddTransient<ICurveSourceFilterService, CurveSourceFilterService>();
            services.AddSingleton<ICurvePublisherViewModelProvider, CurvePublisherViewModelProvider>();

            services.AddSingleton<ICurveSettingsViewModelController, CurveSettingsViewModelController>();
            services.AddSingleton<ITenorPremiumsLookupService, TenorPremiumsLookupService>();

            services.AddSingleton<ICurveSettingsUpdateService, CurveSettingsUpdateService>();
            services.AddSingleton<IPriceCurveSettingsUpdateService, PriceCurveSettingsUpdateService>();
            services.AddSingleton<ICurvePublisherViewModelCalculator, CurvePublisherViewModelCalculator>();
            services.AddSingleton<ICurvePublisherViewModelUpdateService, CurvePublisherViewModelUpdateService>();

            // Transient, so every resolution yields a separate price or FX publisher controller
            // instance.
            services.AddTransient<IPriceCurvePublisherViewModelController, PriceCurvePublisherViewModelController>();
            services.AddTransient<IFxCurvePublisherViewModelController, FxCurvePublisherViewModelController>();

            services.AddTransient<IPublisherFilterService, PublisherFilterService>();
            services.AddTransient<IPublisherSettingsChangedService, PublisherSettingsChangedService>();
            services.AddTransient<IPublisherBorderBrushService, PublisherBorderBrushService>();
            services.AddTransient<IIsPublishableBorderBrushService, IsPublishableBorderBrushService>();
            services.AddTransient<IIsTradeableBorderBrushService, IsTradeableBorderBrushService>();

            services.AddTransient<ICurveSettingsGridRefreshService, CurveSettingsGridRefreshService>();
            services.AddTransient<ICurveSettingsGridUpdateService, CurveSettingsGridUpdateService>();
            services.AddTransient<IFxCurveSettingsGridUpdateService, FxCurveSettingsGridUpdateService>();
            services.AddTransient<ITenorPremiumsGridUpdateService, TenorPremiumsGridUpdateService>();
            services.AddTransient<IUndoChangesService, UndoChangesService>();

            // The same two controller types are also registered through AddFactory, so renaming or
            // replacing either controller means changing both its AddTransient and AddFactory
            // lines together.
            services.AddFactory<IPriceCurvePublisherViewModelController, PriceCurvePublisherViewModelController>();
            services.AddFactory<IFxCurvePublisherViewModelController, FxCurvePublisherViewModelController>();

            services.AddPropertyInjectedServices();
        }
    }
}
