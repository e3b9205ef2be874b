namespace Jalrenor.Gui.Dashboard.Layout.Enum;

/// <summary>
/// The page a navigation menu item opens; it also decides which toolbar is shown.
/// </summary>
public enum MenuType
{
    Markets,
    MarketsDaily,
    PublicationControls,
    FeesAndPremiums,
    CurveApprovals,
    ManualCurveMaintenance,
    FormulaCurveMaintenance,
    FxCurveMaintenance,
    ProductMaintenance,
    ChatScraperBrokerAdmin,
    ChatScraperMarketAdmin,
    ChatScraperProductAdmin,
    ChatScraperShortcutsAdmin,
    ChatScraperMessageAdmin,
    ChatPriceSummary,
    FxPrices,
    FxPremiums,
    UserAdmin,
    CalendarAdmin
}
