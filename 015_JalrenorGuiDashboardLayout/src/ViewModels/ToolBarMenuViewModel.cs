/*
 * Holds the state the toolbar menu view binds to: one view model per screen's toolbar, two
 * commands and a flag enabling the menu items. Each toolbar view model is created when this object
 * is built and exposed read-only, so the instance behind a binding never changes and needs no
 * change notification. Several screens share a view model type, such as
 * AdminUpdateToolBarViewModel or EditDialogToolBarViewModel, yet each property gets its own
 * instance.
 */
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.Layout.ViewModels;

public class ToolBarMenuViewModel : BindableBase
{
    private bool _menuItemsEnabled;

    public bool MenuItemsEnabled
    {
        get => _menuItemsEnabled;
        // Raises PropertyChanged on every assignment, even when the value is unchanged, since it
        // assigns directly instead of comparing first.
        set
        {
            _menuItemsEnabled = value;
            RaisePropertyChanged( nameof( MenuItemsEnabled ) );
        }
    }
    public DashboardToolBarViewModel DashboardToolBar { get; } = new DashboardToolBarViewModel();
    public ShowToolBarViewModel MarketsToolBar { get; } = new ShowToolBarViewModel();
    public EditDialogToolBarViewModel PublicationControlsToolBar { get; } = new EditDialogToolBarViewModel();
    public AdminUpdateToolBarViewModel PremiumsEditorToolBar { get; } = new AdminUpdateToolBarViewModel();
    public UserAdminToolBarViewModel UserAdminToolBar { get; } = new UserAdminToolBarViewModel();
    public AdminUpdateToolBarViewModel CalendarAdminToolBar { get; } = new AdminUpdateToolBarViewModel();
    /// <summary>
    /// SendMailCommand and ShowInfoCommand have public setters but raise no PropertyChanged, so a
    /// view already bound to them will not see a later assignment; assign them before the view
    /// binds.
    /// </summary>
    public DelegateCommand SendMailCommand { get; set; }
    public FxPremiumsToolBarViewModel FxPremiumsToolBar { get; } = new FxPremiumsToolBarViewModel();
    public CurveApprovalsToolBarViewModel CurveApprovalsToolBar { get; } = new CurveApprovalsToolBarViewModel();
    public CurveEditorToolBarViewModel ManualCurveEditorToolBar { get; } = new CurveEditorToolBarViewModel();
    public CurveEditorToolBarViewModel FormulaCurveEditorToolBar { get; } = new CurveEditorToolBarViewModel();
    public EditDialogToolBarViewModel FxCurveEditorToolBar { get; } = new EditDialogToolBarViewModel();
    public EditDialogToolBarViewModel ProductEditorToolBar { get; } = new EditDialogToolBarViewModel();
    public EditDialogToolBarViewModel FlatPriceCurveBuilderToolBar { get; } = new EditDialogToolBarViewModel();
    public EditDialogToolBarViewModel PartitionCurveEditorToolBar { get; } = new EditDialogToolBarViewModel();
    public EditDialogToolBarViewModel PartitionShiftToolBar { get; } = new EditDialogToolBarViewModel();
    public AdminUpdateToolBarViewModel ChatScraperBrokerAdminToolBar { get; } = new();
    public AdminUpdateToolBarViewModel ChatScraperMarketAdminToolBar { get; } = new();
    public AdminUpdateToolBarViewModel ChatScraperProductAdminToolBar { get; } = new();
    public AdminUpdateToolBarViewModel ChatScraperShortcutsAdminToolBar { get; } = new();
    public AdminUpdateToolBarViewModel ChatScraperMessageAdminToolBar { get; } = new();
    public ChatPriceSummaryToolBarViewModel ChatPriceSummaryToolBar { get; } = new();
    public PublishersToolBarViewModel SpreadAdjustmentToolBar { get; } = new();
    public DelegateCommand ShowInfoCommand { get; set; }
    public PublishersToolBarViewModel IndicativePricingToolBar { get; } = new();
    /// <summary>
    /// DailyPricingToolBar has the same ShowToolBarViewModel type as MarketsToolBar but is a
    /// separate instance, so state on one does not carry to the other.
    /// </summary>
    public ShowToolBarViewModel DailyPricingToolBar { get; } = new();
    public StopTradingToolBarViewModel StopTradingToolBar { get; } = new();
    public MonthEndRollToolBarViewModel MonthEndRollToolBar { get; } = new();
}
