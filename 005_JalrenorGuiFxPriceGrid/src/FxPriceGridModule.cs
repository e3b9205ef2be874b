/*
 * Registers the price grid's services with the dependency-injection container when the module
 * loads. The view and the grid and column builders are singletons, so one instance lives for the
 * whole application. The stream, refresh, controller and update services are transient, so each
 * resolve gets a new instance. Factories are also registered for stream providers and curve
 * monitors so that consumers can create further instances on demand.
 */
using ServiceCollection.Extensions.Modules;
using Microsoft.Extensions.DependencyInjection;
using Jalrenor.Gui.Fx.PriceGrid.Services.GridBuilder;
using Jalrenor.Gui.Fx.PriceGrid.Services.GridUpdate;
using Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream;
using Jalrenor.Gui.Fx.PriceGrid.Views;
using DJMJ.Extensions.DependencyInjection.Property.Library;
using Jalrenor.Gui.Common.Extensions;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Fx.PriceGrid.Controllers;

namespace Jalrenor.Gui.Fx.PriceGrid
{
    /// <summary>
    /// Module for fx price grid application.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FxPriceGridModule : Module
    {
        /// <summary>
        /// Load.
        /// </summary>
        protected override void Load(IServiceCollection services)
        {
            // Runs the base module's loading before this module adds its own registrations.
            base.Load(services);
            services.AddSingleton<FxPriceGridView>();
            services.AddSingleton<IFxColumnInfoBuilder, FxColumnInfoBuilder>();
            services.AddSingleton<IFxPriceGridBuilderService, FxPriceGridBuilderService>();
            services.AddSingleton<IFxPriceCellUpdateService, FxPriceCellUpdateService>();
            // Each provider owns its own subject and subscriptions, so it is transient; a shared
            // instance would mix the prices of different curves.
            services.AddTransient< IFxStreamProvider, FxStreamProvider>();
            services.AddTransient< IAggregatedFxStreamService, AggregatedFxStreamService>();
            services.AddTransient< IFxStreamsSubscriptionService, FxStreamsSubscriptionService>();
            services.AddTransient< IFxGridRefreshService, FxGridRefreshService>();
            services.AddTransient<IFxPriceGridViewModelController, FxPriceGridViewModelController>();
            services.AddTransient<IFxPriceGridUpdateService, FxPriceGridUpdateService>();
            services.AddTransient<IFxPriceCurveMonitor, FxPriceCurveMonitor>();
            services.AddFactory<IFxPriceCurveMonitor, FxPriceCurveMonitor>();
            // FxStreamsSubscriptionService uses this factory, calling Create once per curve id to
            // get a new provider.
            services.AddFactory<IFxStreamProvider, FxStreamProvider>();
            // Comes after every registration above; FxStreamsSubscriptionService receives its
            // provider factory through an [Inject] property rather than through its constructor.
            services.AddPropertyInjectedServices();
        }
    }
}
