/*
 * Extension form of string.IsNullOrWhiteSpace that can be called on a null string reference.
 */
namespace Jalrenor.Gui.Common.Extensions;

public static class StringExtensions
{
    public static bool IsNullOrWhiteSpace(this string? value) => string.IsNullOrWhiteSpace(value);
}
