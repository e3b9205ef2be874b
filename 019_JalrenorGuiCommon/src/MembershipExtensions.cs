namespace Jalrenor.Gui;

/// <summary>
/// Membership tests for enum and other values. Declared in the Jalrenor.Gui namespace, which
/// encloses every caller, so callers find it whether they import Jalrenor.Gui.Common.Extensions,
/// Jalrenor.DataContracts, or neither.
/// </summary>
public static class MembershipExtensions
{
    public static bool In<T>(this T value, params T[] values) => values.Contains(value);

    public static bool NotIn<T>(this T value, params T[] values) => !values.Contains(value);
}
