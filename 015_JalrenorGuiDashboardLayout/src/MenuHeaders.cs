/*
 * Holds the display text for the dashboard's menu entries as static readonly strings, so code that
 * builds or matches menus can share one value per entry instead of repeating literals. Because the
 * fields are static readonly and not const, callers read each value from this class at run time.
 * Several field names differ from the text they hold, so search by field name rather than by
 * displayed wording.
 */
using Jalrenor.Gui.Dashboard.Common;

namespace Jalrenor.Gui.Dashboard.Layout;

public static class MenuHeaders
{
    public static readonly string Markets = "Markets";
    public static readonly string DatedBrent = "Dated Brent";
    public static readonly string Publication = "Publication";
    public static readonly string CurveSettings = "Curve Settings";
    public static readonly string FeesAndPremiums = "Fees and Premiums";
    /// <summary>
    /// The displayed text contains words that the field name leaves out. The same is true of
    /// FormulaCurveMaintenance below.
    /// </summary>
    public static readonly string ManualCurveMaintenance = "Manual Price Curve Maintenance";
    public static readonly string FormulaCurveMaintenance = "Formula Price Curve Maintenance";
    public static readonly string FxCurveMaintenance = "Fx Curve Maintenance";
    public static readonly string ProductMaintenance = "Product Maintenance";
    public static readonly string CurveApprovals = "Curve Approvals";
    public static readonly string CurveMaintenance = "Curve Maintenance";
    public static readonly string FlatPriceCurveBuilder = "Flat Price Curve Builder";
    public static readonly string PartitionCurveEditor = "Partition Curve Editor";
    /// <summary>
    /// The field name says PartitionCurveShift, but the text it holds is only "Partition Shift".
    /// </summary>
    public static readonly string PartitionCurveShift = "Partition Shift";
    public static readonly string ChatMaintenance = "ICE Chat";

    /// <summary>
    /// The chat administration entries that follow all begin with the same prefix as
    /// ChatMaintenance above.
    /// </summary>
    public static readonly string ChatBrokerAdmin = "ICE Chat Brokers";
    public static readonly string ChatMarketAdmin = "ICE Chat Markets";
    public static readonly string ChatProductAdmin = "ICE Chat Product Mappings";
    public static readonly string ChatShortcutsAdmin = "ICE Chat Shortcut Mappings";
    public static readonly string ChatMessageAdmin = "ICE Chat Messages";
    public static readonly string ChatPriceSummary = "ICE Chat Price Summary";

    /// <summary>
    /// Fx holds the parent heading. FxPrices and FxPremiums hold the headings for the entries under
    /// it.
    /// </summary>
    public static readonly string Fx = "FX";
    public static readonly string FxPrices = "FX Prices";
    public static readonly string FxPremiums = "FX Premiums";
    public static readonly string Administration = "Administration";
    public static readonly string UserAdmin = "User Admin";
    /// <summary>
    /// The field name says Admin, but the text it holds says Maintenance.
    /// </summary>
    public static readonly string CalendarAdmin = "Calendar Maintenance";
}
