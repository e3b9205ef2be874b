/*
 * Registers the daily pricing screen's view, services and controllers with the dependency
 * injection container when the module's Load runs. Shared providers, builders and calculators are
 * mostly singletons, so every consumer resolved from the root provider gets the same instance.
 * Edit, validation and undo services and the band, row and cell controllers are mostly transient,
 * so each resolve builds a new object. The controllers are also passed to AddFactory, and the
 * method ends by handing the whole collection to AddPropertyInjectedServices.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Dashboard.DailyPricing.Controllers;
using Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Efp;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.Overrides;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Clipboard;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Commands;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DailyPrice;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.Efp;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.ServerUpdate;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums.Calculators;
using Jalrenor.Gui.Dashboard.DailyPricing.Views;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Dashboard.DailyPricing;

[SuppressMessage("ReSharper", "CheckNamespace", Justification = "Ok here")]
[ExcludeFromCodeCoverage]
public class DailyPricingModule : Module
{
    /// <summary>
    /// The module infrastructure calls this with the shared collection. Each Add call appends a
    /// descriptor mapping an interface to the concrete class the container will construct, and the
    /// container resolves that class's constructor arguments from the same collection.
    /// </summary>
    protected override void Load(IServiceCollection services)
    {
        // Runs the base Module's loading before any of this module's registrations are appended.
        base.Load(services);

        // A single view instance is kept. Its constructor takes the transient
        // IDailyPricingViewModelController, so that one view captures one controller, and that
        // controller's ViewModel, for as long as the provider lives.
        services.AddSingleton<DailyPricingView>();

        // These providers are singletons, so every consumer resolved from the root provider works
        // against the same instance.
        services.AddSingleton<IDatedBrentCurveIdsProvider, DatedBrentCurveIdsProvider>();
        services.AddSingleton<IEfpMonthItemsProvider, EfpMonthItemsProvider>();

        services.AddSingleton<IBandBuilder, BandBuilder>();

        services.AddSingleton<IBandSubscribeUpdatesService, BandSubscribeUpdatesService>();

        services.AddSingleton<IDailyPriceRowDataSource, DailyPriceRowDataSource>();
        services.AddSingleton<IDailyPriceRowDataSourceService, DailyPriceRowDataSourceService>();

        services.AddSingleton<ICalendarService, CalendarService>();
        services.AddSingleton<IDailyTenorSequenceGenerator, DailyTenorSequenceGenerator>();
        services.AddSingleton<IDailyPriceGridBuilder, DailyPriceGridBuilder>();

        services.AddSingleton<IDailyPriceCurveUpdateService, DailyPriceCurveUpdateService>();

        // ManualCurve
        services.AddSingleton<IPublisherTenorPremiumProvider, PublisherTenorPremiumProvider>();
        services.AddSingleton<IDailyCurveDefinitionProvider, DailyCurveDefinitionProvider>();
        services.AddSingleton<IDailyPriceDataRefreshService, DailyPriceDataRefreshService>();

        services.AddSingleton<IClipboardGetTextService, ClipboardGetTextService>();
        services.AddSingleton<IDailyPriceClipboardParser, DailyPriceClipboardParser>();
        services.AddSingleton<IDailyPriceGridClipboardService, DailyPriceGridClipboardService>();

        services.AddSingleton<ITenorMarginsUpdateService, TenorMarginsUpdateService>();

        services.AddSingleton<IDailyPriceGridEndDateCalculator, DailyPriceGridEndDateCalculator>();

        services.AddSingleton<IDerivedCurveDefinitionBuilder, DerivedCurveDefinitionBuilder>();
        services.AddSingleton<IPublisherTenorPremiumBuilder, PublisherTenorPremiumBuilder>();

        services.AddSingleton<ITenorPremiumsSpinUpdateService, TenorPremiumsSpinUpdateService>();

        services.AddSingleton<ITenorPremiumsContinuityCalculator, TenorPremiumsContinuityCalculator>();

        services.AddSingleton<ISetSelectedRowsService, SetSelectedRowsService>();
        services.AddSingleton<IDayOfWeekCalculator, DayOfWeekCalculator>();
        services.AddSingleton<IEfpCellGroupingService, EfpCellGroupingService>();

        services.AddSingleton<IEfpUpdateChildrenFromParentService, EfpUpdateChildrenFromParentService>();

        services.AddSingleton<ILivePriceCellsUpdateService, LivePriceCellsUpdateService>();
        services.AddSingleton<ILivePriceCurvesService, LivePriceCurvesService>();
        services.AddSingleton<ILivePriceStreamLookupService, LivePriceStreamLookupService>();

        services.AddSingleton<IClearPremiumsService, ClearPremiumsService>();
        services.AddSingleton<ITenorPremiumsMarginCalculator, TenorPremiumsMarginCalculator>();

        services.AddSingleton<IPublicationChangedObserver, PublicationChangedObserver>();

        // Transient registrations start here. Each resolve builds a new object, including each
        // constructor parameter of a consumer. A singleton above that takes one of these receives
        // one instance and keeps it for its whole lifetime.
        services.AddTransient<ICoerceMarginEditValuesService, CoerceMarginEditValuesService>();
        services.AddTransient<ITenorPremiumsChangedMonitor, TenorPremiumsChangedMonitor>();

        services.AddTransient<IDailyPriceCurveUpdateService, DailyPriceCurveUpdateService>();
        services.AddTransient<IDailyPriceGridRefreshService, DailyPriceGridRefreshService>();

        // The view resolves this controller, and being transient, each resolve yields a separate
        // controller.
        services.AddTransient<IDailyPricingViewModelController, DailyPricingViewModelController>();
        services.AddTransient<IDailyPriceRowViewModelController, DailyPriceRowViewModelController>();
        services.AddTransient<ILivePriceCellController, LivePriceCellController>();

        // Bands
        services.AddTransient<IManualOverridesChangedService, ManualOverridesChangedService>();
        services.AddTransient<IManualOverridesUndoChangesService, ManualOverridesUndoChangesService>();
        services.AddTransient<IManualOverridesValidationService, ManualOverridesValidationService>();

        services.AddTransient<IManualCurveBandHeaderController, ManualCurveBandHeaderController>();
        services.AddTransient<IManualOverridesBandController, ManualOverridesBandController>();

        services.AddTransient<ITradeableSwitchBandController, TradeableSwitchBandController>();

        services.AddTransient<IEfpChangedService, EfpChangedService>();
        services.AddTransient<IEfpValidationService, EfpValidationService>();
        services.AddTransient<IEfpParentValueChangedService, EfpParentValueChangedService>();
        // This EFP undo service is a singleton among the transient EFP services around it, so
        // every consumer resolved from the root provider shares one instance.
        services.AddSingleton<IEfpUndoChangesService, EfpUndoChangesService>();
        services.AddTransient<IEfpBandController, EfpBandController>();

        services.AddTransient<ITenorPremiumsChangedService, TenorPremiumsChangedService>();
        services.AddTransient<ITenorPremiumsUndoChangesService, TenorPremiumsUndoChangesService>();
        services.AddTransient<ITenorPremiumsValidationService, TenorPremiumsValidationService>();

        services.AddTransient<ILinkedPremiumsTextUpdateService, LinkedPremiumsTextUpdateService>();
        services.AddTransient<ILinkedPremiumsUpdateFromParentService, LinkedPremiumsUpdateFromParentService>();

        services.AddTransient<ITenorPremiumsBandHeaderController, TenorPremiumsBandHeaderController>();
        services.AddTransient<ILivePriceBandController, LivePriceBandController>();
        services.AddTransient<ILivePriceBandHeaderController, LivePriceBandHeaderController>();

        services.AddTransient<IDataRefreshActionCalculator, DataRefreshActionCalculator>();

        // Factory Methods
        services.AddFactory<IDailyPriceRowViewModelController, DailyPriceRowViewModelController>();

        // Every type given to AddFactory in this group was also registered as transient above, so
        // resolving the interface directly still yields a new controller each time.
        services.AddFactory<IManualCurveBandHeaderController, ManualCurveBandHeaderController>();
        services.AddFactory<IManualOverridesBandController, ManualOverridesBandController>();

        services.AddFactory<ITradeableSwitchBandController, TradeableSwitchBandController>();

        services.AddFactory<IEfpBandController, EfpBandController>();

        services.AddFactory<ITenorPremiumsBandHeaderController, TenorPremiumsBandHeaderController>();
        services.AddFactory<ILivePriceBandController, LivePriceBandController>();
        services.AddFactory<ILivePriceBandHeaderController, LivePriceBandHeaderController>();

        services.AddFactory<ILivePriceCellController, LivePriceCellController>();

        // This is called through its full static name rather than as an extension method. It comes
        // last, after every registration above has been added to the collection.
        Microsoft.Extensions.DependencyInjection.AddPropertyInjectedServicesExtension.AddPropertyInjectedServices(
            services);
    }
}
