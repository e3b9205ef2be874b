/*
 * Holds shared display text; PriceDashboard is the price dashboard's title string.
 */
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.Common;

[ExcludeFromCodeCoverage]
public static class Headers
{
    public static readonly string PriceDashboard = "Price Dashboard";
}
