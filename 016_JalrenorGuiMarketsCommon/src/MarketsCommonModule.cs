/*
 * Registers the markets-common services in the dependency-injection container when the module
 * loads. Load maps each interface to its implementation with a lifetime, adds AddFactory
 * registrations for several of the same pairs, then calls AddPropertyInjectedServices and finally
 * the base Load.
 */
using System.Diagnostics.CodeAnalysis;
using DJMJ.Extensions.DependencyInjection.Property;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Markets.Common.Controllers;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Gui.Markets.Common.Services.ScratchPad;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Markets.Common
{
    [ExcludeFromCodeCoverage]
    public class MarketsCommonModule : Module
    {
        protected override void Load(IServiceCollection services)
        {
            // A singleton is built once per container and the same instance is handed to every
            // consumer, so any state it keeps is shared across all of them.
            services.AddSingleton<ICurveGroupRegionCollectionBuilder, CurveGroupRegionCollectionBuilder>();
            
            // Transient registrations create a new instance on every resolution, so these data
            // sources, controllers and services share no instance through the container.
            services.AddTransient<ITenorPriceRowDataSource, TenorPriceRowDataSource>();
            services.AddTransient<ICurveGroupRegionsDataSource, CurveGroupRegionsDataSource>();
            services.AddTransient<ICurveRegionFilterItemCollectionController, CurveRegionFilterItemCollectionController>();
            services.AddTransient<IMarketsFilterViewModelController, MarketsFilterViewModelController>();
            services.AddTransient<IScratchPadPriceCurvesService, ScratchPadPriceCurvesService>();
            services.AddTransient<IScratchPadClipboard, ScratchPadClipboard>();
            // These two providers are singletons even though the UserMarketsProvider registered
            // just below is transient.
            services.AddSingleton<IPriceCurveUserMarketsProvider, PriceCurveUserMarketsProvider>();
            services.AddSingleton<IManualCurveUserMarketsProvider, ManualCurveUserMarketsProvider>();
            services.AddTransient<IUserMarketsProvider, UserMarketsProvider>();

            // Each AddFactory call in this method repeats an interface and implementation already
            // registered in it, so both registrations must be kept in step when a type changes.
            services.AddFactory<ITenorPriceRowDataSource, TenorPriceRowDataSource>();
            services.AddFactory<ICurveRegionFilterItemCollectionController, CurveRegionFilterItemCollectionController>();
            services.AddFactory<IMarketsFilterViewModelController, MarketsFilterViewModelController>();
            services.AddTransient<IManualFilterChangedService, ManualFilterChangedService>();
            services.AddFactory<IManualFilterChangedService, ManualFilterChangedService>();
            // UserPublicationsProvider is the only pair registered both as a singleton and through
            // AddFactory; every other pair with a factory is registered as transient.
            services.AddSingleton<IUserPublicationsProvider, UserPublicationsProvider>();
            services.AddFactory<IUserPublicationsProvider, UserPublicationsProvider>();

            services.AddTransient<IUserMarketsWithSettingsService, UserMarketsWithSettingsService>();
            services.AddFactory<IUserMarketsWithSettingsService, UserMarketsWithSettingsService>();

            services.AddTransient<IUserMarketsUpdateReasonService, UserMarketsUpdateReasonService>();
            services.AddFactory<IUserMarketsUpdateReasonService, UserMarketsUpdateReasonService>();

            services.AddTransient<IUserMarketsUpdateSettingsService, UserMarketsUpdateSettingsService>();
            services.AddFactory<IUserMarketsUpdateSettingsService, UserMarketsUpdateSettingsService>();

            services.AddTransient<IUserPublicationsFilterService, UserPublicationsFilterService>();
            services.AddTransient<ICurveVisibilityFilterService, CurveVisibilityFilterService>();

            // Runs after every explicit registration above, with the base Load called last.
            services.AddPropertyInjectedServices();
            base.Load(services);
        }
    }
}
