/*
 * Tenor for one calendar day with the time of day dropped. Equality, hashing and ordering all use
 * that date, and the comparison operators delegate to Equals and CompareTo.
 */
namespace Jalrenor.DataContracts;

public readonly struct DailyTenor : ITenor, IEquatable<DailyTenor>, IComparable<DailyTenor>, IComparable
{
    public DailyTenor(DateTime date)
    {
        // Keeps only the date part, so two DateTimes on the same day give equal tenors.
        Date = date.Date;
    }

    /// <summary>Builds the tenor from its yyyyMMdd value, e.g. 20250131.</summary>
    public DailyTenor(int yyyyMMdd) : this(new DateTime(yyyyMMdd / 10000, yyyyMMdd / 100 % 100, yyyyMMdd % 100))
    {
    }

    public DateTime Date { get; }
    public string Key => "D" + GetTenorValue();

    /// <summary>
    /// Packs the date as yyyyMMdd; for example, 31 January 2025 gives 20250131 and the key
    /// D20250131.
    /// </summary>
    public int GetTenorValue() => Date.Year * 10000 + Date.Month * 100 + Date.Day;
    public DateTime StartDate() => Date;

    public bool Equals(DailyTenor other) => Date == other.Date;
    public override bool Equals(object? obj) => obj is DailyTenor other && Equals(other);
    public override int GetHashCode() => Date.GetHashCode();
    public int CompareTo(DailyTenor other) => Date.CompareTo(other.Date);
    /// <summary>
    /// Any object that is not a DailyTenor, null included, compares as smaller, so this returns 1.
    /// </summary>
    public int CompareTo(object? obj) => obj is DailyTenor other ? CompareTo(other) : 1;
    public override string ToString() => Key;

    public static bool operator ==(DailyTenor left, DailyTenor right) => left.Equals(right);
    public static bool operator !=(DailyTenor left, DailyTenor right) => !left.Equals(right);
    public static bool operator <(DailyTenor left, DailyTenor right) => left.CompareTo(right) < 0;
    public static bool operator <=(DailyTenor left, DailyTenor right) => left.CompareTo(right) <= 0;
    public static bool operator >(DailyTenor left, DailyTenor right) => left.CompareTo(right) > 0;
    public static bool operator >=(DailyTenor left, DailyTenor right) => left.CompareTo(right) >= 0;
}
