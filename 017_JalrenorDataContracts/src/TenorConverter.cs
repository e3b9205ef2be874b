namespace Jalrenor.DataContracts;

/// <summary>Turns an <see cref="ITenor.Key"/> back into its tenor.</summary>
public static class TenorConverter
{
    /// <summary>Returns null when the key is not a valid tenor key.</summary>
    public static ITenor? CreateFromKey(string? key)
    {
        if (string.IsNullOrEmpty(key) || !int.TryParse(key.AsSpan(1), out var value))
        {
            return null;
        }

        try
        {
            return key[0] switch
            {
                'D' => new DailyTenor(value),
                'W' => new WeeklyTenor(value),
                'M' => new MonthlyTenor(value),
                'Q' => new QuarterlyTenor(value),
                'Y' => new AnnualTenor(value),
                _ => null
            };
        }
        catch (ArgumentOutOfRangeException)
        {
            return null;
        }
    }
}
