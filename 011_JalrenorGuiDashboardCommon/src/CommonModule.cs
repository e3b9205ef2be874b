/*
 * Registers the dashboard's services, views and controllers with the Microsoft dependency
 * injection container when the module loads. The base registrations run first, then each interface
 * is mapped to its implementation with a lifetime. Most services are singletons, so one instance
 * and its state are shared across the app. A group near the end is transient, so each resolution
 * builds a fresh object. A final call registers the property-injected services. Resolution is
 * lazy, so a service may depend on one registered further down the list.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Common.Services.Connection.Publication;
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Dashboard.Common.Services.Application;
using Jalrenor.Gui.Dashboard.Common.Services.Connection;
using Jalrenor.Gui.Dashboard.Common.Services.CurveValidation;
using Jalrenor.Gui.Dashboard.Common.Services.ManualCurve;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.View;
using Jalrenor.ServiceContracts.MonthEndRoll;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Gui.Dashboard.Common;

/// <summary>
/// Tells code coverage tools to skip this class, since it only wires up registrations and holds no
/// logic of its own.
/// </summary>
[ExcludeFromCodeCoverage]
public class CommonModule : Module
{
    /// <summary>
    /// Receives the collection the host is building and adds every dashboard registration to it.
    /// Nothing is constructed here: instances are only created later, when the built provider first
    /// resolves each type.
    /// </summary>
    protected override void Load(IServiceCollection services)
    {
        // Runs before the local registrations, so anything the base adds sits earlier in the
        // collection. If both register the same service type, a single resolve returns the later
        // registration, which is this module's.
        base.Load(services);

        // AddSingleton means one instance per container, created on first request and handed to
        // every consumer after that. Any fields it holds, such as connection or status state, are
        // therefore shared app-wide.
        services.AddSingleton<IInitializeConnectionsService, InitializeConnectionsService>();
        // These three views are registered as their own concrete classes, with no interface.
        // Consumers must ask for the class type itself, and they all receive the same view
        // instance.
        services.AddSingleton<ConnectionStartupStateView>();
        services.AddSingleton<ConnectionRunStateView>();
        services.AddSingleton<PackageUpdateDialogView>();
        // Registers an already built instance rather than a type. The container hands out this
        // exact object and does not dispose it, because the container did not create it.
        services.AddSingleton(TimeProvider.System);
        services.AddSingleton<ISystemDateProvider, SystemDateProvider>();
        services.AddSingleton<ICurrentBusinessDateProvider, CurrentBusinessDateProvider>();
        services.AddSingleton<ISchedulerProvider, SchedulerProvider>();
        services.AddSingleton<IPerformanceLogger, PerformanceLogger>();
        services.AddSingleton<IJalrenorApplicationRunService, JalrenorDashboardRunService>();
        services.AddSingleton<IInfoToolBarService, InfoToolBarService>();
        services.AddSingleton<IHttpResponseMessageParser, HttpResponseMessageParser>();
        services.AddSingleton<IAdminApiServiceClient, AdminApiServiceClient>();
        services.AddSingleton<ICurveControlService, CurveControlService>();
        services.AddSingleton<IMutexInstance, MutexInstance>();
        services.AddSingleton<IPriceCurveSubscriptionManager, PriceCurveSubscriptionManager>();
        services.AddSingleton<IPriceCurveService, PriceCurveService>();
        services.AddSingleton<ICurveDefinitionLookupService, CurveDefinitionLookupService>();
        services.AddSingleton<IPriceCurveSettingsProvider, PriceCurveSettingsProvider>();
        services.AddSingleton<IFxCurveSettingsProvider, FxCurveSettingsProvider>();
        services.AddSingleton<IPricingFailureParser, PricingFailureParser>();
        services.AddSingleton<ICurveSettingsService, CurveSettingsService>();
        services.AddSingleton<IToolBarUpdateService, ToolBarUpdateService>();
        services.AddSingleton<IPopupNotificationService, PopupNotificationService>();
        services.AddSingleton<IErrorMessageDialogService, ErrorMessageDialogService>();
        services.AddSingleton<IProgressUpdateService, ProgressUpdateService>();
        services.AddSingleton<IPublicationControlsToolBarService, PublicationControlsToolBarService>();
        services.AddSingleton<IPremiumsEditorToolBarService, PremiumsEditorToolBarService>();
        services.AddSingleton<IUserAdminToolBarService, UserAdminToolBarService>();
        services.AddSingleton<ICalendarAdminToolBarService, CalendarAdminToolBarService>();
        services.AddSingleton<ICurveApprovalsToolBarService, CurveApprovalsToolBarService>();
        services.AddSingleton<IManualCurveEditorToolBarService, ManualCurveEditorToolBarService>();
        services.AddSingleton<IFxCurveEditorToolBarService, FxCurveEditorToolBarService>();
        services.AddSingleton<IProductEditorToolBarService, ProductEditorToolBarService>();
        services.AddSingleton<IFlatPriceCurveEditorToolBarService, FlatPriceCurveBuilderToolBarService>();
        services.AddSingleton<IPartitionCurveEditorToolBarService, PartitionCurveEditorToolBarService>();
        services.AddSingleton<IPartitionShiftToolBarService, PartitionShiftToolBarService>();
        services.AddSingleton<IFxPremiumsToolBarService, FxPremiumsToolBarService>();
        services.AddSingleton<IChatScraperBrokerAdminToolBarService, ChatScraperBrokerAdminToolBarService>();
        services.AddSingleton<IChatScraperMarketAdminToolBarService, ChatScraperMarketAdminToolBarService>();
        services.AddSingleton<IChatScraperProductAdminToolBarService, ChatScraperProductAdminToolBarService>();
        services.AddSingleton<IChatScraperShortcutsAdminToolBarService, ChatScraperShortcutsAdminToolBarService>();
        services.AddSingleton<IChatPriceSummaryToolBarService, ChatPriceSummaryToolBarService>();
        services.AddSingleton<IStopTradingToolBarService, StopTradingToolBarService>();
        services.AddSingleton<IPriceCurveSettingsUpdateService, PriceCurveSettingsUpdateService>();
        services.AddSingleton<IPriceCurveSettingsNonTradeableService, PriceCurveSettingsNonTradeableService>();
        services.AddSingleton<IErrorMessageDialogViewModelController, ErrorMessageDialogViewModelController>();
        // The startup and run-state monitors and controllers are singletons. Every view observing
        // connection state therefore sees the same monitor and controller objects.
        services.AddSingleton<IConnectionStartupMonitor, ConnectionStartupMonitor>();
        services.AddSingleton<IConnectionRunStateMonitor, ConnectionRunStateMonitor>();
        services.AddSingleton<IConnectionStartupStateController, ConnectionStartupStateController>();
        services.AddSingleton<IConnectionRunStateController, ConnectionRunStateController>();
        services.AddSingleton<IDispatcherService, DispatcherService>();
        services.AddSingleton<INavigationMenuEnabledService, NavigationMenuEnabledService>();
        services.AddSingleton<IDashboardPriceGridSettingsFactory, DashboardPriceGridSettingsFactory>();
        services.AddSingleton<IDashboardScratchPadSettingsFactory, DashboardScratchPadSettingsFactory>();
        services.AddSingleton<IDashboardSettingsFileService, DashboardSettingsFileService>();
        services.AddSingleton<IDashboardToolBarService, DashboardToolBarService>();
        services.AddSingleton<IMonthEndRollValidationService, MonthEndRollValidationService>();
        services.AddSingleton<IMonthEndRollToolBarService, MonthEndRollToolBarService>();
        services.AddSingleton<IRollPricesStatusProvider, RollPricesStatusProvider>();
        services.AddSingleton<IPagesLoadedService, PagesLoadedService>();
        services.AddSingleton<IMonthEndResetNotificationService, MonthEndResetNotificationService>();
        services.AddSingleton<IPriceCurveSettingAdminUpdateService, PriceCurveSettingAdminUpdateService>();
        services.AddSingleton<IUserChatTenorsAdminUpdateService, UserChatTenorsAdminUpdateService>();
        services.AddSingleton<ICalendarAdminUpdateService, CalendarAdminUpdateService>();
        services.AddSingleton<IPriceCurvePremiumUpdateService, PriceCurvePremiumUpdateService>();
        services.AddSingleton<IPublisherTenorPremiumUpdateService, PublisherTenorPremiumUpdateService>();
        services.AddSingleton<IDerivedCurveDefinitionUpdateService, DerivedCurveDefinitionUpdateService>();
        services.AddSingleton<IDynamicConfigurationUpdateService, DynamicConfigurationUpdateService>();
        services.AddSingleton<IFxCurvePipsBufferUpdateService, FxCurvePipsBufferUpdateService>();
        services.AddSingleton<IFxCurveSettingUpdateService, FxCurveSettingUpdateService>();
        services.AddSingleton<ICurveValidationRulesService, CurveValidationRulesService>();
        services.AddSingleton<IPriceCurveLengthValidationService, PriceCurveLengthValidationService>();
        services.AddSingleton<ISubSystemStatusLookupProvider, SubSystemStatusLookupProvider>();
        services.AddSingleton<IJalrenorSystemStatusViewModelController, JalrenorSystemStatusViewModelController>();
        services.AddSingleton<IDashboardSettingsService, DashboardSettingsService>();
        services.AddSingleton<IApplicationShutdownService, ApplicationShutdownService>();
        services.AddSingleton<IPackageUpdateDialogViewModelController, PackageUpdateDialogViewModelController>();
        services.AddSingleton<ICheckPackageUpdatesService, CheckPackageUpdatesService>();
        services.AddSingleton<IPackageInfoProvider, PackageInfoProvider>();
        services.AddSingleton<IClickOnceUninstallService, ClickOnceUninstallService>();
        services.AddSingleton<IApplicationStartupService, ApplicationStartupService>();
        services.AddSingleton<ISetCurvePublishingControlsActionService, SetCurvePublishingControlsActionService>();
        services.AddSingleton<ISetSpreadMultiplierActionService, SetSpreadMultiplierActionService>();
        services.AddSingleton<IAssumeCurveOwnershipActionService, AssumeCurveOwnershipActionService>();
        services.AddSingleton<IBetaUserService, BetaUserService>();
        services.AddSingleton<ICurrentBaseUserProvider, CurrentBaseUserProvider>();
        // The admin API hub connection and the curve publisher subscriber are single shared
        // objects. They wrap the transient hub connection services registered further down.
        services.AddSingleton<IAdminApiHubConnection, AdminApiHubConnection>();
        services.AddSingleton<ICurvePublisherHubSubscriber, CurvePublisherHubSubscriber>();
        services.AddSingleton<IAdminApiConnectionService, AdminApiConnectionService>();
        services.AddSingleton<ICurvePublisherConnectionService, CurvePublisherConnectionService>();
        services.AddSingleton<IHubConnectionUserService, HubConnectionUserService>();
        services.AddSingleton<ILogFilePathService, LogFilePathService>();
        services.AddSingleton<IPackageUpdateTimeWindow, PackageUpdateTimeWindow>();
        services.AddSingleton<ILocalTimeProvider, LocalTimeProvider>();
        services.AddSingleton<ICurveEditLookupMonitor, CurveEditLookupMonitor>();
        // Unlike its singleton neighbours, the curve editor toolbar service is transient: each
        // resolution creates a new instance. The formula editor toolbar on the next line stays
        // shared.
        services.AddTransient<ICurveEditorToolBarService, CurveEditorToolBarService>();
        services.AddSingleton<IFormulaCurveEditorToolBarService, FormulaCurveEditorToolBarService>();
        // From here down, registrations are transient, so each constructor that asks for one of
        // these gets its own new object. A singleton that takes a transient in its constructor
        // keeps that one instance for the container's whole life.
        services.AddTransient<IAuthenticatedServiceClient, AuthenticatedServiceClient>();
        services.AddTransient<IPublishersToolBarService, PublishersToolBarService>();
        services.AddTransient<IDispatcherExecutionService, DispatcherExecutionService>();
        services.AddTransient<IHubClientRetryPolicy, HubClientRetryPolicy>();
        services.AddTransient<IHubConnectionService, HubConnectionService>();
        services.AddTransient<IHubConnectionStartupStateService, HubConnectionStartupStateService>();
        services.AddTransient<IHubConnectionRunStateService, HubConnectionRunStateService>();
        services.AddTransient<IHubConnectionClient, HubConnectionClient>();
        services.AddTransient<IAuthenticatedHubConnectionService, AuthenticatedHubConnectionService>();
        // Transient envelopes mean each holder gets a private disposable container, so disposing
        // one holder's resources leaves the others untouched.
        services.AddTransient<ISerialDisposableEnvelope, SerialDisposableEnvelope>();
        services.AddTransient<ICompositeDisposableEnvelope, CompositeDisposableEnvelope>();
        services.AddTransient<ICurveEditSource, CurveEditSource>();
        services.AddTransient<ICurveEditSourcesCombined, CurveEditSourcesCombined>();
        // A second registration for the same pair, made through the AddFactory extension from the
        // imported modules namespace. The plain transient registration on the line above stays in
        // the collection alongside it.
        services.AddFactory<ICurveEditSourcesCombined, CurveEditSourcesCombined>();

        // Called after every explicit registration, so it operates on the collection as completed
        // in this method.
        services.AddPropertyInjectedServices();
    }
}
