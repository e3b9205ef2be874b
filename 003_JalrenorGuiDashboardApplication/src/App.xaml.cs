/*
 * Starts the WPF dashboard: it shows a splash screen, builds a generic host whose service
 * registrations come from a few direct singletons plus a chain of feature modules, and registers
 * page names with the view locator. The constructor wires up the container, and OnStartup resolves
 * the shell from it, shows the shell and hands control to the startup service. That service calls
 * back either OnInitialized, which closes the splash and raises the normal startup, or
 * OnDuplicateInstance, which shuts down. Unhandled exceptions go through GlobalExceptionHandler,
 * which logs when possible and closes the application.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.Text;
using System.Windows;
using Jalrenor.Gui.Admin.CalendarMaintenance;
using Jalrenor.Gui.Admin.UserMaintenance;
using Jalrenor.Gui.Admin.ChatScraper;
using Jalrenor.Gui.ChatPriceSummary;
using Jalrenor.Gui.CurveSettings;
using Jalrenor.Gui.Dashboard.Application.View;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.MarkupExtensions;
using Jalrenor.Gui.Dashboard.Layout;
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using Jalrenor.Gui.Dashboard.Layout.Views;
using Jalrenor.Gui.Dashboard.CurveMaintenance;
using Jalrenor.Gui.Dashboard.Mail;
using Jalrenor.Gui.Dashboard.Markets;
using Jalrenor.Gui.Dashboard.Premiums;
using Jalrenor.Gui.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.Common;
using Jalrenor.Gui.Markets.Common;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services.Connection;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Core;

using Jalrenor.Serialization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Serialization;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Application;
using ServiceCollection.Extensions.Modules;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Application;

[ExcludeFromCodeCoverage]
public partial class App : System.Windows.Application
{
    /// <summary>
    /// Assigned inside the host's ConfigureServices callback; OnStartup, the exception handler and
    /// the resolver delegate all resolve from this provider.
    /// </summary>
    private IServiceProvider _serviceProvider = null!;
    private IApplicationStartupService _applicationStartupService = null!;
    /// <summary>
    /// Stays null until OnStartup or the exception handler creates it, so every use outside
    /// OnStartup goes through a null-conditional call.
    /// </summary>
    private ILogger _log = null!;
    /// <summary>
    /// Set once in the constructor; OnExit stops and disposes it.
    /// </summary>
    public static IHost AppHost { get; private set; }

    public App()
    {
        var currentDomain = AppDomain.CurrentDomain;
        // Hooked first so that exceptions during theme setup, splash display or host building
        // already reach the handler.
        currentDomain.UnhandledException += GlobalExceptionHandler;
        // Set before the splash screen is shown, so the splash already uses this theme.
        ApplicationThemeHelper.ApplicationThemeName = "MetropolisDark";

        DXSplashScreen.Show<SplashScreen>();
        // Makes the thread principal a WindowsPrincipal for the logged-on Windows user rather than
        // an unauthenticated one.
        AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);

        // Build() runs the ConfigureServices callback, so _serviceProvider is filled before the
        // constructor returns.
        AppHost = Host.CreateDefaultBuilder()
            .ConfigureServices((_, services) =>
            {
                RegisterTypes(services);
                RegisterModules(services);
                RegisterViewTypes();
                // The provider is built from the collection as it stands here, so it contains only
                // registrations added by the three calls above.
                _serviceProvider = services.BuildServiceProvider();
            })
            .Build();
    }

    private static void RegisterTypes(IServiceCollection services)
    {
        // Singletons, so OnStartup and any other consumer get the same Shell and main view
        // instances.
        services.AddSingleton<Shell>();

        services.AddSingleton<JalrenorMainView>();

        services.AddSingleton<ILoggerFactory, DashboardLoggerFactory>();

        services.AddSingleton<IConfigProvider, ConfigProvider>();

        services.AddSingleton<IContractResolver, CustomContractResolver>();
    }

    /// <summary>
    /// Each module adds its own registrations; if two modules register the same service type, a
    /// single-service resolve returns the last one, so this order can matter.
    /// </summary>
    private static void RegisterModules(IServiceCollection services)
    {
        services.RegisterModule<MailModule>();
        services.RegisterModule<CommonModule>();
        services.RegisterModule<PriceGridCommonModule>();
        services.RegisterModule<LayoutModule>();
        services.RegisterModule<CurveMaintenanceModule>();
        services.RegisterModule<MarketsCommonModule>();
        services.RegisterModule<MarketsModule>();
        services.RegisterModule<PriceGridModule>();
        services.RegisterModule<CurveSettingsModule>();
        services.RegisterModule<Fx.PriceGrid.FxPriceGridModule>();
        services.RegisterModule<Fx.Premiums.FxPremiumsModule>();
        services.RegisterModule<UserAdminModule>();
        services.RegisterModule<CalendarAdminModule>();
        services.RegisterModule<ChatScraperAdminModule>();
        services.RegisterModule<ChatPriceSummaryModule>();
        services.RegisterModule<Jalrenor.Gui.Dashboard.DailyPricing.DailyPricingModule>();
        services.RegisterModule<PremiumsModule>();
        services.RegisterModule<Jalrenor.Gui.Dashboard.ToolBar.ToolBarModule>();
        services.RegisterModule<Jalrenor.Gui.Dashboard.ScratchPad.ScratchPadModule>();
    }

    /// <summary>
    /// Maps each page name string to its view type so that views requested by name can be created;
    /// if ViewLocator.Default is not a LocatorBase, every registration is silently skipped.
    /// </summary>
    private static void RegisterViewTypes()
    {
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage1", typeof(DashboardPage1));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage2", typeof(DashboardPage2));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage3", typeof(DashboardPage3));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage4", typeof(DashboardPage4));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage5", typeof(DashboardPage5));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage6", typeof(DashboardPage6));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage7", typeof(DashboardPage7));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage8", typeof(DashboardPage8));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage9", typeof(DashboardPage9));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DashboardPage10", typeof(DashboardPage10));
        (ViewLocator.Default as LocatorBase)?.RegisterType("PublicationControlPage", typeof(PublicationControlPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("ManualCurveMaintenancePage", typeof(ManualCurveMaintenancePage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("FormulaCurveMaintenancePage", typeof(FormulaCurveMaintenancePage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("FxCurveMaintenancePage", typeof(FxCurveMaintenancePage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("UserAdminPage", typeof(UserAdminPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("CalendarAdminPage", typeof(CalendarAdminPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("FxPricesPage", typeof(FxPricesPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("FxPremiumsPage", typeof(FxPremiumsPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("ChatScraperBrokersPage", typeof(ChatScraperBrokersPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("ChatScraperMarketsPage", typeof(ChatScraperMarketsPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("ChatScraperProductsPage", typeof(ChatScraperProductsPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("ChatScraperMessagesPage", typeof(ChatScraperMessagesPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("ChatScraperShortcutsPage", typeof(ChatScraperShortcutsPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("ChatScraperPriceSummaryPage", typeof(ChatScraperPriceSummaryPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("DailyPricingPage", typeof(DailyPricingPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("PremiumsEditorPage", typeof(PremiumsEditorPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("CurveApprovalsNavigationPage", typeof(CurveApprovalsNavigationPage));
        (ViewLocator.Default as LocatorBase)?.RegisterType("ProductMaintenancePage", typeof(ProductMaintenancePage));
    }

    protected override void OnStartup(StartupEventArgs e)
    {
        // Without a provider nothing can be resolved, so the splash is closed and base.OnStartup
        // is never called, which means no Startup handlers run.
        if (_serviceProvider is null)
        {
            if (DXSplashScreen.IsActive) DXSplashScreen.Close();
            return;
        }

        var loggerFactory = _serviceProvider.GetService<ILoggerFactory>()!;
        _log = loggerFactory.Create(GetType());

        // Set before the Shell is resolved, because resolving constructs it and loads its XAML, so
        // any markup extension using this resolver during loading already finds it.
        DependencyInjectExtension.Resolver = type => _serviceProvider.GetRequiredService(type);

        var shell = _serviceProvider.GetRequiredService<Shell>();

        var toolBarHeaderViewModelController = _serviceProvider.GetRequiredService<IToolBarHeaderViewModelController>();

        // The toolbar header view model becomes the shell's binding source.
        shell.DataContext = toolBarHeaderViewModelController.ViewModel;

        _applicationStartupService = _serviceProvider.GetRequiredService<IApplicationStartupService>();

        // Shown before Initialize so the duplicate-instance message box has the shell as its
        // owner.
        shell.Show();

        // The splash stays open until one of these callbacks runs; the regular WPF startup is
        // deferred to OnInitialized.
        _applicationStartupService.Initialize(() => OnInitialized(e), () => OnDuplicateInstance(shell));

        var userDetailsLookupProvider = _serviceProvider.GetRequiredService<IUserDetailsLookupProvider>();
        userDetailsLookupProvider.Initialize();

        var initializeConnectionsService = _serviceProvider.GetRequiredService<IInitializeConnectionsService>();

        initializeConnectionsService.InitializeConnections();
    }

    /// <summary>
    /// Closes the splash, then calls the base OnStartup that was held back, which raises the
    /// Startup event.
    /// </summary>
    private void OnInitialized(StartupEventArgs e)
    {
        DXSplashScreen.Close();
        base.OnStartup(e);
    }

    private static void OnDuplicateInstance(Shell shell)
    {
        DXSplashScreen.Close();
        // Owned by the shell so the message appears over the dashboard window.
        MessageBox.Show(shell, "There is another instance of JALRENOR Dashboard already running", "JALRENOR Dashboard", MessageBoxButton.OK, MessageBoxImage.Information);
        Current.Shutdown();
    }

    /// <summary>
    /// Async void so the host can be stopped with await; base.OnExit runs only after the stop
    /// completes and the host is disposed.
    /// </summary>
    protected override async void OnExit(ExitEventArgs e)
    {
        // Null-conditional because OnStartup may have returned before the logger was created.
        _log?.Info("Exiting Application...");
        await AppHost.StopAsync();
        AppHost.Dispose();
        base.OnExit(e);
    }

    private void GlobalExceptionHandler(object sender, UnhandledExceptionEventArgs args)
    {
        var exception = (Exception)args.ExceptionObject;

        // Message, source and stack trace, each on its own line, form the logged text.
        var sb = new StringBuilder();
        sb.AppendLine(exception.Message);
        sb.AppendLine(exception.Source);
        sb.AppendLine(exception.StackTrace);

        // Covers crashes before OnStartup created the logger. Before the host has built the
        // service provider there is no logger, and only the message is shown.
        if (_log is null)
        {
            _log = _serviceProvider?.GetService<ILoggerFactory>()?.Create(GetType())!;
        }

        // Logs when a logger exists, then always shows the same fixed message and shuts the
        // application down.
        _log?.Error(sb.ToString());
        MessageBox.Show("JALRENOR had encountered a problem and needs to close.", "JALRENOR Critical Error", MessageBoxButton.OK, MessageBoxImage.Error);
        Current.Shutdown();
    }
}
