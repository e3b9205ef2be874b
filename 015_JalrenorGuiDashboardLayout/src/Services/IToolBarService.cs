/*
 * Gathers the services behind the toolbar strip into one dependency.
 * ToolBarMenuViewModelController takes it to attach each toolbar view model and to back its mail
 * and info commands.
 */
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Mail.Services;

namespace Jalrenor.Gui.Dashboard.Layout.Services;

/// <summary>
/// The services behind every toolbar of the toolbar strip, plus the feedback mail and the info page.
/// </summary>
public interface IToolBarService
{
    IDashboardToolBarService Dashboard { get; }
    IPublicationControlsToolBarService PublicationControls { get; }
    IPremiumsEditorToolBarService PremiumsEditor { get; }
    IUserAdminToolBarService UserAdmin { get; }
    ICalendarAdminToolBarService CalendarAdmin { get; }
    ICurveApprovalsToolBarService CurveApprovals { get; }
    IManualCurveEditorToolBarService ManualCurveEditor { get; }
    IFormulaCurveEditorToolBarService FormulaCurveEditor { get; }
    IFxCurveEditorToolBarService FxCurveEditor { get; }
    IProductEditorToolBarService ProductEditor { get; }
    IFlatPriceCurveEditorToolBarService FlatPriceCurveEditor { get; }
    IPartitionCurveEditorToolBarService PartitionCurveEditor { get; }
    IPartitionShiftToolBarService PartitionShift { get; }
    IFxPremiumsToolBarService FxPremiums { get; }
    /// <summary>
    /// Named ChatPriceBrokerAdmin but typed as the chat scraper broker admin toolbar service.
    /// </summary>
    IChatScraperBrokerAdminToolBarService ChatPriceBrokerAdmin { get; }
    IChatScraperMarketAdminToolBarService ChatScraperMarketAdmin { get; }
    IChatScraperProductAdminToolBarService ChatScraperProductAdmin { get; }
    IChatScraperShortcutsAdminToolBarService ChatScraperShortcutsAdmin { get; }
    IChatPriceSummaryToolBarService ChatPriceSummary { get; }
    /// <summary>
    /// SpreadAdjustment and IndicativePricing share the IPublishersToolBarService type. They are
    /// separate properties, and each is attached to its own toolbar view model.
    /// </summary>
    IPublishersToolBarService SpreadAdjustment { get; }
    IPublishersToolBarService IndicativePricing { get; }
    IStopTradingToolBarService StopTrading { get; }
    IMonthEndRollToolBarService MonthEndRoll { get; }
    /// <summary>
    /// Mail backs the feedback command; it is not a toolbar.
    /// </summary>
    IMailService Mail { get; }
    IInfoToolBarService Info { get; }
}
