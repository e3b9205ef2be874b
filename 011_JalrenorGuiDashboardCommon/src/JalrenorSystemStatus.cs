/*
 * Status enums for the dashboard. JalrenorSystemStatus carries display text in Description
 * attributes, and NotSet has a null description. Each enum's first member is its default zero
 * value.
 */
using System.ComponentModel;

namespace Jalrenor.Gui.Dashboard.Common {
    public enum JalrenorSystemStatus {
        [Description(null)]
        NotSet,
        [Description("OK")]
        Ok,
        [Description("Warning(s)")]
        Warning,
        [Description("Error(s)")]
        Error
    }

    public enum MonthEndRollPricesStatus {
        WindowClosed,
        NotRolled,
        Rolling,
        Completed,
        ManualRollFailed,
        AutoRollFailed,
        ValidationFailed
    }

    public enum ExpanderToggleState {
        Unset,
        Normal,
        Collapsed,
        Expanded,
        Maximised
    }
}
