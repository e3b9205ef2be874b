namespace Jalrenor.Gui;

/// <summary>
/// Membership test for enum and other values; its negation is Jalrenor.DataContracts.Utilities.NotIn.
/// Declared in the Jalrenor.Gui namespace, which encloses every caller, so callers find it whether
/// they import Jalrenor.Gui.Common.Extensions, Jalrenor.DataContracts, or neither.
/// </summary>
public static class MembershipExtensions
{
    public static bool In<T>(this T value, params T[] values) => values.Contains(value);
}
