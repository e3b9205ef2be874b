/*
 * Builds the toolbar strip's view model and keeps it in step with the services. The constructor
 * attaches toolbar view models to their services and subscribes each page toolbar's visibility,
 * and the menu's enabled state, to observables delivered on the dispatcher. It then sets the mail
 * and info commands. Every subscription goes into one CompositeDisposable, so a single Dispose
 * stops all further updates to the view model. The view model is created once with the controller
 * and never replaced, so bindings to ViewModel stay valid for its lifetime.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Layout.Services;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

/// <summary>
/// Attaches each toolbar of the strip to its service, shows each page toolbar when the toolbar update
/// service says so, and wires the send-feedback and info buttons. The publisher, stop-trading and
/// month-end toolbars are shown by their own services, from the user's rights.
/// </summary>
internal sealed class ToolBarMenuViewModelController : IToolBarMenuViewModelController
{
    /// <summary>
    /// Kept for the mail command; every other toolbar service is used only in the constructor.
    /// </summary>
    private readonly IToolBarService _toolBarService;
    /// <summary>
    /// Read when the mail command runs, not at construction.
    /// </summary>
    private readonly IConfigProvider _configProvider;
    private readonly ILogFilePathService _logFilePathService;
    /// <summary>
    /// Supplies the dispatcher scheduler that Show moves every update onto.
    /// </summary>
    private readonly ISchedulerProvider _schedulerProvider;
    /// <summary>
    /// Holds every subscription made by Show and is disposed only by Dispose(true).
    /// </summary>
    private readonly CompositeDisposable _disposables = [];
    /// <summary>
    /// Makes any repeated Dispose call a no-op.
    /// </summary>
    private bool _disposed;

    public ToolBarMenuViewModel ViewModel { get; } = new();

    public ToolBarMenuViewModelController(
        IToolBarService toolBarService,
        IToolBarUpdateService toolBarUpdateService,
        INavigationMenuEnabledService navigationMenuEnabledService,
        IConfigProvider configProvider,
        ILogFilePathService logFilePathService,
        ISchedulerProvider schedulerProvider)
    {
        _toolBarService = toolBarService;
        _configProvider = configProvider;
        _logFilePathService = logFilePathService;
        _schedulerProvider = schedulerProvider;

        // Twenty-three toolbar view models are attached here. MarketsToolBar, DailyPricingToolBar
        // and ChatScraperMessageAdminToolBar are not attached here and are only shown or hidden
        // below. Dashboard, SpreadAdjustment, IndicativePricing, StopTrading and MonthEndRoll get
        // no visibility subscription below.
        toolBarService.Dashboard.Attach(ViewModel.DashboardToolBar);
        toolBarService.PublicationControls.Attach(ViewModel.PublicationControlsToolBar);
        toolBarService.PremiumsEditor.Attach(ViewModel.PremiumsEditorToolBar);
        toolBarService.UserAdmin.Attach(ViewModel.UserAdminToolBar);
        toolBarService.CalendarAdmin.Attach(ViewModel.CalendarAdminToolBar);
        toolBarService.CurveApprovals.Attach(ViewModel.CurveApprovalsToolBar);
        toolBarService.ManualCurveEditor.Attach(ViewModel.ManualCurveEditorToolBar);
        toolBarService.FormulaCurveEditor.Attach(ViewModel.FormulaCurveEditorToolBar);
        toolBarService.FxCurveEditor.Attach(ViewModel.FxCurveEditorToolBar);
        toolBarService.ProductEditor.Attach(ViewModel.ProductEditorToolBar);
        toolBarService.FlatPriceCurveEditor.Attach(ViewModel.FlatPriceCurveBuilderToolBar);
        toolBarService.PartitionCurveEditor.Attach(ViewModel.PartitionCurveEditorToolBar);
        toolBarService.PartitionShift.Attach(ViewModel.PartitionShiftToolBar);
        toolBarService.FxPremiums.Attach(ViewModel.FxPremiumsToolBar);
        // ChatPriceBrokerAdmin is typed IChatScraperBrokerAdminToolBarService, so it is paired
        // with the chat scraper broker admin toolbar.
        toolBarService.ChatPriceBrokerAdmin.Attach(ViewModel.ChatScraperBrokerAdminToolBar);
        toolBarService.ChatScraperMarketAdmin.Attach(ViewModel.ChatScraperMarketAdminToolBar);
        toolBarService.ChatScraperProductAdmin.Attach(ViewModel.ChatScraperProductAdminToolBar);
        toolBarService.ChatScraperShortcutsAdmin.Attach(ViewModel.ChatScraperShortcutsAdminToolBar);
        toolBarService.ChatPriceSummary.Attach(ViewModel.ChatPriceSummaryToolBar);
        toolBarService.SpreadAdjustment.Attach(ViewModel.SpreadAdjustmentToolBar);
        toolBarService.IndicativePricing.Attach(ViewModel.IndicativePricingToolBar);
        toolBarService.StopTrading.Attach(ViewModel.StopTradingToolBar);
        toolBarService.MonthEndRoll.Attach(ViewModel.MonthEndRollToolBar);

        // Each observable's latest value sets one toolbar's ShowToolBar; e.g. OnShowMarketsToolBar
        // emitting false hides the markets toolbar. Which page's toolbar shows is decided by the
        // service, not here.
        Show(toolBarUpdateService.OnShowMarketsToolBar, value => ViewModel.MarketsToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowDailyPricingToolBar, value => ViewModel.DailyPricingToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowPublicationControlToolBar, value => ViewModel.PublicationControlsToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowPremiumsEditorToolBar, value => ViewModel.PremiumsEditorToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowUserAdminToolBar, value => ViewModel.UserAdminToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowCalendarAdminToolBar, value => ViewModel.CalendarAdminToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowFxPremiumsToolBar, value => ViewModel.FxPremiumsToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowCurveApprovalsToolBar, value => ViewModel.CurveApprovalsToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowManualCurveEditorToolBar, value => ViewModel.ManualCurveEditorToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowFormulaCurveEditorToolBar, value => ViewModel.FormulaCurveEditorToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowFxCurveEditorToolBar, value => ViewModel.FxCurveEditorToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowProductEditorToolBar, value => ViewModel.ProductEditorToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowFlatPriceCurveBuilderToolBar, value => ViewModel.FlatPriceCurveBuilderToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowPartitionCurveEditorToolBar, value => ViewModel.PartitionCurveEditorToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowPartitionShiftToolBar, value => ViewModel.PartitionShiftToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowChatScraperBrokerAdminToolBar, value => ViewModel.ChatScraperBrokerAdminToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowChatScraperMarketAdminToolBar, value => ViewModel.ChatScraperMarketAdminToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowChatScraperProductAdminToolBar, value => ViewModel.ChatScraperProductAdminToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowChatScraperShortcutsAdminToolBar, value => ViewModel.ChatScraperShortcutsAdminToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowChatScraperMessageAdminToolBar, value => ViewModel.ChatScraperMessageAdminToolBar.ShowToolBar = value);
        Show(toolBarUpdateService.OnShowChatPriceSummaryToolBar, value => ViewModel.ChatPriceSummaryToolBar.ShowToolBar = value);
        // The same helper drives MenuItemsEnabled, so the navigation menu follows the
        // navigation-enabled observable on the dispatcher too.
        Show(navigationMenuEnabledService.NavigationEnabled, value => ViewModel.MenuItemsEnabled = value);

        // The info command calls SetShowInfo on the service directly; only the mail command needs
        // controller state.
        ViewModel.SendMailCommand = new DelegateCommand(OnSendMail);
        ViewModel.ShowInfoCommand = new DelegateCommand(toolBarService.Info.SetShowInfo);
    }

    [ExcludeFromCodeCoverage]
    ~ToolBarMenuViewModelController() => Dispose(disposing: false);

    /// <summary>
    /// Every value moves to the dispatcher before it sets a bound view model property, since UI
    /// bindings expect the UI thread. The subscription is added to _disposables so that Dispose
    /// ends it.
    /// </summary>
    private void Show(IObservable<bool> source, Action<bool> show)
    {
        source.ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(show)
            .AddTo(_disposables);
    }

    private void OnSendMail()
    {
        // Read once, so all four mail arguments come from the same configuration object.
        var configuration = _configProvider.Configuration;

        // The log file path is looked up by environment name when the command runs.
        _toolBarService.Mail.CreateFeedbackMail(
            configuration.HelpDistribution,
            configuration.HelpDistributionSlack,
            _logFilePathService.GetLogFilePath(configuration.EnvironmentName),
            configuration.EnvironmentName);
    }

    public void Dispose()
    {
        // After this call the finalizer does not run, so the subscriptions are released only
        // through the Dispose(true) that follows.
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    private void Dispose(bool disposing)
    {
        // A repeated call returns here, so _disposables is disposed at most once.
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _disposables.Dispose();
        }

        // Set on both the explicit path and the finalizer path.
        _disposed = true;
    }
}
