/*
 * Registers the price grid's services, controllers and monitors on a Microsoft dependency
 * injection service collection. The registrations run in four passes, in this order: singletons
 * shared by the whole container, transients created anew on every resolution, factory
 * registrations for thirteen types that also have transient registrations, and a final
 * property-injection pass. Nothing is built here; the container creates each implementation later,
 * when something resolves its interface. The lifetime chosen for each line decides whether its
 * state is shared by every consumer or belongs to one.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.PriceGrid.Controllers;
using Jalrenor.Gui.PriceGrid.Controllers.Column;
using Jalrenor.Gui.PriceGrid.Controllers.Display;
using Jalrenor.Gui.PriceGrid.Controllers.PriceCell;
using Jalrenor.Gui.PriceGrid.Services;
using Jalrenor.Gui.PriceGrid.Services.ChatPrice;
using Jalrenor.Gui.PriceGrid.Services.Clipboard;
using Jalrenor.Gui.PriceGrid.Services.Column.Live;
using Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual.Calculators;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;
using Jalrenor.Gui.PriceGrid.Services.Command;
using Jalrenor.Gui.PriceGrid.Services.Common;
using Jalrenor.Gui.PriceGrid.Services.DataSource;
using Jalrenor.Gui.PriceGrid.Services.GridBuilder;
using Jalrenor.Gui.PriceGrid.Services.GridSettings;
using Jalrenor.Gui.PriceGrid.Services.GridSummary;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate.Monitors;
using Jalrenor.Gui.PriceGrid.Services.ManualOverrides;
using Jalrenor.Gui.PriceGrid.Services.MonthEnd;
using Jalrenor.Gui.PriceGrid.Services.Premiums;
using Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using DJMJ.Extensions.DependencyInjection.Property.Library;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.PriceGrid;

/// <summary>
/// This attribute makes code coverage tools skip the class. It only holds registrations, so a
/// missing dependency shows up as a resolution error at run time rather than in coverage figures.
/// </summary>
[ExcludeFromCodeCoverage]
public class PriceGridModule : Module
{
    /// <summary>
    /// Each entry maps an interface to one implementation type, with no instance or factory
    /// delegate, so the container picks the constructor and supplies its parameters when the
    /// interface is first resolved.
    /// </summary>
    protected override void Load(IServiceCollection services)
    {
        // The base implementation runs before any price grid registration is added, so anything it
        // registers is kept. If the same service type is registered more than once, resolving a
        // single instance returns the last registration, so a duplicate added below would take
        // precedence.
        base.Load(services);
        // Every type from here down to the first transient is a singleton. The container builds
        // one instance the first time it is resolved and hands that same object to every later
        // consumer, so any field these classes keep is shared across all grids.
        services.AddSingleton<IGridSummarySettingsRestorationService, GridSummarySettingsRestorationService>();
        services.AddSingleton<ITimestampService, TimestampService>();
        services.AddSingleton<ITenorTreeGenerator, TenorTreeGenerator>();
        services.AddSingleton<IBandInfoBuilder, BandInfoBuilder>();
        services.AddSingleton<IGridSummaryBuilder, GridSummaryBuilder>();
        services.AddSingleton<ITenorPriceRowDataSourceService, TenorPriceRowDataSourceService>();
        services.AddSingleton<IPriceCurveLookupService, PriceCurveLookupService>();
        services.AddSingleton<IPriceGridBuilderService, PriceGridBuilderService>();
        services.AddSingleton<IPriceCellProvider, PriceCellProvider>();
        services.AddSingleton<IPriceGridSettingsRestorationService, PriceGridSettingsRestorationService>();
        services.AddSingleton<ILiveCurveBandAllocationService, LiveCurveBandAllocationService>();
        services.AddSingleton<IManualCurveBandAllocationService, ManualCurveBandAllocationService>();
        services.AddSingleton<IManualCellUpdateService, ManualCellUpdateService>();
        services.AddSingleton<IPriceCellSelectedService, PriceCellSelectedService>();
        services.AddSingleton<ILivePriceCellSelectedService, LivePriceCellSelectedService>();
        services.AddSingleton<ITenorPremiumCellSelectedService, TenorPremiumCellSelectedService>();
        services.AddSingleton<IManualOverrideCellSelectedService, ManualOverrideCellSelectedService>();
        services.AddSingleton<ICellHighlightCommandService, CellHighlightCommandService>();
        // Both price calculators are singletons, so one instance of each serves every caller, and
        // any state they keep carries over between calculations.
        services.AddSingleton<IAveragePriceCalculator, AveragePriceCalculator>();
        services.AddSingleton<ISpreadPriceCalculator, SpreadPriceCalculator>();
        services.AddSingleton<IPublisherTenorPremiumBuilder, PublisherTenorPremiumBuilder>();
        services.AddSingleton<IManualCurveDefinitionBuilder, ManualCurveDefinitionBuilder>();
        // The parser and both clipboard services are singletons, so all reads and writes of the
        // clipboard in this module go through the same three instances.
        services.AddSingleton<IClipboardParser, ClipboardParser>();
        services.AddSingleton<IClipboardService, ClipboardService>();
        services.AddSingleton<IPriceGridClipboardService, PriceGridClipboardService>();
        services.AddSingleton<IAnchorPointIndexService, AnchorPointIndexService>();
        services.AddSingleton<IUserChatTenorSelectionProvider, UserChatTenorSelectionProvider>();
        services.AddSingleton<IUserChatTenorSelectionBuilder, UserChatTenorSelectionBuilder>();
        services.AddSingleton<IChatPriceTenorDependencyService, ChatPriceTenorDependencyService>();
        services.AddSingleton<IMarginCommandsEnabledService, MarginCommandsEnabledService>();
        services.AddSingleton<IPriceGridSettingsSelector, PriceGridSettingsSelector>();
        // The converter, directory service and lookup provider are all singletons, so any user
        // details they hold stay alive for the whole life of the container.
        services.AddSingleton<IDirectoryEntryToUserDetailsConverter, DirectoryEntryToUserDetailsConverter>();
        services.AddSingleton<IUserDirectoryService, UserDirectoryService>();
        services.AddSingleton<IUserDetailsLookupProvider, UserDetailsLookupProvider>();
        services.AddSingleton<ITreeNodeExpansionService, TreeNodeExpansionService>();
        services.AddSingleton<ICanSelectSpreadsService, CanSelectSpreadsService>();
        services.AddSingleton<IScrollToMarginErrorsService, ScrollToMarginErrorsService>();
        services.AddSingleton<IPriceCurveTransformer, PriceCurveTransformer>();
        services.AddSingleton<ILivePriceCellUpdateService, LivePriceCellUpdateService>();
        services.AddSingleton<IExportPriceCellsService, ExportPriceCellsService>();
        services.AddSingleton<IMonthEndRollCompletedService, MonthEndRollCompletedService>();
        // This monitor is a singleton, while the column width services registered further down are
        // transient. If the monitor takes one of them in its constructor, it keeps the single
        // instance it was built with for the container's lifetime.
        services.AddSingleton<IPriceColumnAdjustedWidthMonitor, PriceColumnAdjustedWidthMonitor>();
        services.AddSingleton<IPasteManualOverridesService, PasteManualOverridesService>();
        services.AddSingleton<IManualOverridesChangedCalculator, ManualOverridesChangedCalculator>();
        services.AddSingleton<IManualOverridesValidationCalculator, ManualOverridesValidationCalculator>();
        services.AddSingleton<ITenorPremiumRevertMarginsService, TenorPremiumRevertMarginsService>();
        services.AddSingleton<IColumnCellsSpreadsEnabledService, ColumnCellsSpreadsEnabledService>();
        services.AddSingleton<ITenorPremiumsCommandService, TenorPremiumsCommandService>();
        services.AddSingleton<ICellHighlightService, CellHighlightService>();
        services.AddSingleton<ILinkedPremiumsService, LinkedPremiumsService>();
        // From here on, each type is transient: every resolution creates a new object, and so does
        // every constructor parameter that asks for it. A singleton above that depends on one of
        // these keeps the single instance created when the singleton was built.
        services.AddTransient<IBandHeaderInfoDataSource, BandHeaderInfoDataSource>();
        services.AddTransient<IBandHeaderInfoDataSourceService, BandHeaderInfoDataSourceService>();
        services.AddTransient<IPriceColumnsShowSummaryMonitor, PriceColumnsShowSummaryMonitor>();
        services.AddTransient<IPriceGridSummaryService, PriceGridSummaryService>();
        services.AddTransient<IPriceGridUpdateDispatcher, PriceGridUpdateDispatcher>();
        services.AddTransient<ILivePriceGridUpdateService, LivePriceGridUpdateService>();
        // The live price services from here through the tenor premiums changed service are all
        // transient, so two consumers resolving the same interface never share an instance.
        services.AddTransient<ILivePriceCurveMonitor, LivePriceCurveMonitor>();
        services.AddTransient<ILivePriceCurrentUserIsPublisherService, LivePriceCurrentUserIsPublisherService>();
        services.AddTransient<ILivePricePublisherDetailsService, LivePricePublisherDetailsService>();
        services.AddTransient<ILivePriceCanShowMarginsService, LivePriceCanShowMarginsService>();
        services.AddTransient<ILivePriceShowPremiumsEnabledService, LivePriceShowPremiumsEnabledService>();
        services.AddTransient<ILivePriceTenorPremiumsService, LivePriceTenorPremiumsService>();
        services.AddTransient<ILivePriceCurveSettingsService, LivePriceCurveSettingsService>();
        services.AddTransient<ILivePriceCurveValidityTimestampService, LivePriceCurveValidityTimestampService>();
        services.AddTransient<ITenorPremiumsChangedService, TenorPremiumsChangedService>();
        services.AddTransient<IManualCurveMonitor, ManualCurveMonitor>();
        services.AddTransient<IManualPriceCanUseChatPriceService, ManualPriceCanUseChatPriceService>();
        services.AddTransient<IManualOverridesChangedService, ManualOverridesChangedService>();
        services.AddTransient<IManualPriceBandInfoUpdater, ManualPriceBandInfoUpdater>();
        services.AddTransient<IAutoSaveOverridesService, AutoSaveOverridesService>();
        services.AddTransient<IManualPriceUseChatPriceService, ManualPriceUseChatPriceService>();
        services.AddTransient<IManualPriceAnchorPointsService, ManualPriceAnchorPointsService>();
        services.AddTransient<IChatTenorSelectionUpdateService, ChatTenorSelectionUpdateService>();
        // The band info controllers are transient, so each band or header that resolves one gets
        // its own controller. The header and column info controllers among them are also
        // registered through AddFactory below.
        services.AddTransient<ITenorHeaderBandInfoController, TenorHeaderBandInfoController>();
        services.AddTransient<ILivePriceHeaderBandInfoController, LivePriceHeaderBandInfoController>();
        services.AddTransient<ILivePriceBandInfoController, LivePriceBandInfoController>();
        services.AddTransient<IPremiumsBandInfoController, PremiumsBandInfoController>();
        services.AddTransient<ILivePriceColumnInfoController, LivePriceColumnInfoController>();
        services.AddTransient<IManualPriceHeaderBandInfoController, ManualPriceHeaderBandInfoController>();
        services.AddTransient<IManualPriceBandInfoController, ManualPriceBandInfoController>();
        services.AddTransient<IChatPriceBandInfoController, ChatPriceBandInfoController>();
        services.AddTransient<IManualOverridesUpdateCommandService, ManualOverridesUpdateCommandService>();
        // The tenor premiums monitor and provider are both transient and are both also passed to
        // AddFactory below, so they can be resolved directly as well.
        services.AddTransient<ITenorPremiumsMonitor, TenorPremiumsMonitor>();
        services.AddTransient<IPriceGridBindingsService, PriceGridBindingsService>();
        services.AddTransient<IPriceGridCommandService, PriceGridCommandService>();
        services.AddTransient<IManualPriceStreamService, ManualPriceStreamService>();
        services.AddTransient<IManualPriceStreamSubscriptionService, ManualPriceStreamSubscriptionService>();
        services.AddTransient<IManualOverridesResetService, ManualOverridesResetService>();
        services.AddTransient<ITenorPremiumsProvider, TenorPremiumsProvider>();
        services.AddTransient<IUserPremiumsCurveMonitor, UserPremiumsCurveMonitor>();
        services.AddTransient<IAutoDisplayMarginErrorsService, AutoDisplayMarginErrorsService>();
        services.AddTransient<ITenorPremiumsUpdateCommandService, TenorPremiumsUpdateCommandService>();
        services.AddTransient<IPriceGridRefreshService, PriceGridRefreshService>();
        services.AddTransient<IPriceGridReconnectService, PriceGridReconnectService>();
        services.AddTransient<IPriceGridExtensionService, PriceGridExtensionService>();
        // The semaphore is transient. Each resolution gets a separate object, so it only orders
        // work among the services that were handed that same instance.
        services.AddTransient<IPriceGridSemaphore, PriceGridSemaphore>();
        services.AddTransient<IPriceGridLoadService, PriceGridLoadService>();
        services.AddTransient<IPriceGridService, PriceGridService>();
        // The view model controllers are transient, so each view model resolves a separate
        // controller. The grid, price cell and manual override controllers here are also
        // registered through AddFactory below.
        services.AddTransient<IPriceGridViewModelController, PriceGridViewModelController>();
        services.AddTransient<ITenorPremiumViewModelController, TenorPremiumViewModelController>();
        services.AddTransient<ILivePriceViewModelController, LivePriceViewModelController>();
        services.AddTransient<IChangeOnCloseViewModelController, ChangeOnCloseViewModelController>();
        services.AddTransient<IManualOverrideViewModelController, ManualOverrideViewModelController>();
        services.AddTransient<IPriceCellViewModelController, PriceCellViewModelController>();
        services.AddTransient<IPriceColumnWidthService, PriceColumnWidthService>();
        services.AddTransient<IPriceColumnAdjustedWidthService, PriceColumnAdjustedWidthService>();
        services.AddTransient<IPriceColumnWidthDisplayService, PriceColumnWidthDisplayService>();
        services.AddTransient<IPriceBandVisibleIndexService, PriceBandVisibleIndexService>();
        services.AddTransient<IGridSummaryCalculationsChangedMonitor, GridSummaryCalculationsChangedMonitor>();
        services.AddTransient<IGridDisplaySettingsController, GridDisplaySettingsController>();
        services.AddTransient<IPriceDirectionDisplayService, PriceDirectionDisplayService>();
        services.AddTransient<IBandHeaderAlignmentService, BandHeaderAlignmentService>();
        services.AddTransient<IManualOverridesIsExternallySourcedService, ManualOverridesIsExternallySourcedService>();
        services.AddTransient<IChangeOnCloseBandInfoController, ChangeOnCloseBandInfoController>();
        // Every type passed to AddFactory in this block also has a transient registration above
        // with the same interface and implementation. When an interface or implementation is
        // renamed or removed, both lines have to change together.
        services.AddFactory<ITenorHeaderBandInfoController, TenorHeaderBandInfoController>();
        services.AddFactory<ILivePriceHeaderBandInfoController, LivePriceHeaderBandInfoController>();
        services.AddFactory<ILivePriceColumnInfoController, LivePriceColumnInfoController>();
        services.AddFactory<IManualPriceHeaderBandInfoController, ManualPriceHeaderBandInfoController>();
        services.AddFactory<IPriceCellViewModelController, PriceCellViewModelController>();
        services.AddFactory<IManualOverrideViewModelController, ManualOverrideViewModelController>();
        services.AddFactory<ITenorPremiumsMonitor, TenorPremiumsMonitor>();
        services.AddFactory<ITenorPremiumsProvider, TenorPremiumsProvider>();
        services.AddFactory<IManualPriceStreamService, ManualPriceStreamService>();
        services.AddFactory<ILivePriceCurveMonitor, LivePriceCurveMonitor>();
        services.AddFactory<IGridDisplaySettingsController, GridDisplaySettingsController>();
        services.AddFactory<IPriceGridViewModelController, PriceGridViewModelController>();
        services.AddFactory<IPriceGridLoadService, PriceGridLoadService>();
        // This call comes after every other registration in the method, so all of the types above
        // are already in the collection when it runs. New registrations belong above it to keep
        // that order.
        services.AddPropertyInjectedServices();
    }
}
