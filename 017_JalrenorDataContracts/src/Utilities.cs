/*
 * Extension that tests whether a value equals none of the listed values, using default equality.
 */
namespace Jalrenor.DataContracts;

public static class Utilities
{
    public static bool NotIn<T>(this T value, params T[] values) => !values.Contains(value);
}
