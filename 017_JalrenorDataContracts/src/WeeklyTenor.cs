/*
 * A week held as its start date. Equality, hash and order use that date, and its yyyyMMdd value
 * forms the 'W' Key.
 */
namespace Jalrenor.DataContracts;

/// <summary>A week, identified by its first day.</summary>
public readonly struct WeeklyTenor : ITenor, IEquatable<WeeklyTenor>, IComparable<WeeklyTenor>, IComparable
{
    public WeeklyTenor(DateTime date)
    {
        // Only the calendar day is kept, so different times on the same day give equal tenors.
        Date = date.Date;
    }

    /// <summary>Builds the tenor from its first day as yyyyMMdd, e.g. 20250127.</summary>
    public WeeklyTenor(int yyyyMMdd) : this(new DateTime(yyyyMMdd / 10000, yyyyMMdd / 100 % 100, yyyyMMdd % 100))
    {
    }

    public DateTime Date { get; }
    public string Key => "W" + GetTenorValue();

    /// <summary>
    /// 27 January 2025 gives 2025 * 10000 + 1 * 100 + 27 = 20250127, so values sort in date order.
    /// </summary>
    public int GetTenorValue() => Date.Year * 10000 + Date.Month * 100 + Date.Day;
    public DateTime StartDate() => Date;

    public bool Equals(WeeklyTenor other) => Date == other.Date;
    public override bool Equals(object? obj) => obj is WeeklyTenor other && Equals(other);
    public override int GetHashCode() => Date.GetHashCode();
    public int CompareTo(WeeklyTenor other) => Date.CompareTo(other.Date);
    public int CompareTo(object? obj) => obj is WeeklyTenor other ? CompareTo(other) : 1;
    public override string ToString() => Key;
}
