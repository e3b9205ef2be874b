/*
 * Calendar month as a value type, equal, hashed and ordered by its yyyyMM number, which also forms
 * its Key; TenorConverter rebuilds it from 'M' keys and relies on the constructor's range check.
 */
namespace Jalrenor.DataContracts;

public readonly struct MonthlyTenor : ITenor, IEquatable<MonthlyTenor>, IComparable<MonthlyTenor>, IComparable
{
    /// <summary>
    /// Drops the day and time, so any date in January 2025 gives the same tenor as 202501.
    /// </summary>
    public MonthlyTenor(DateTime date) : this(date.Year, date.Month)
    {
    }

    /// <summary>Builds the tenor from its yyyyMM value, e.g. 202501.</summary>
    public MonthlyTenor(int yyyyMM) : this(yyyyMM / 100, yyyyMM % 100)
    {
    }

    /// <summary>
    /// Both public constructors end here, so Month is always 1 to 12; 202513 splits into year 2025
    /// and month 13 and throws.
    /// </summary>
    private MonthlyTenor(int year, int month)
    {
        if (month is < 1 or > 12) throw new ArgumentOutOfRangeException(nameof(month));
        Year = year;
        Month = month;
    }

    public int Year { get; }
    public int Month { get; }
    /// <summary>
    /// For year 2025 and month 1: 2025 * 100 + 1 = 202501, so Key is "M202501".
    /// </summary>
    public string Key => "M" + ConvertToInt();

    public int ConvertToInt() => Year * 100 + Month;
    public int GetTenorValue() => ConvertToInt();
    public DateTime StartDate() => new(Year, Month, 1);

    public bool Equals(MonthlyTenor other) => ConvertToInt() == other.ConvertToInt();
    public override bool Equals(object? obj) => obj is MonthlyTenor other && Equals(other);
    public override int GetHashCode() => ConvertToInt();
    public int CompareTo(MonthlyTenor other) => ConvertToInt().CompareTo(other.ConvertToInt());
    /// <summary>
    /// Any argument that is not a MonthlyTenor, null included, returns 1, so this instance sorts
    /// after it.
    /// </summary>
    public int CompareTo(object? obj) => obj is MonthlyTenor other ? CompareTo(other) : 1;
    public override string ToString() => Key;

    public static bool operator ==(MonthlyTenor left, MonthlyTenor right) => left.Equals(right);
    public static bool operator !=(MonthlyTenor left, MonthlyTenor right) => !left.Equals(right);
    public static bool operator <(MonthlyTenor left, MonthlyTenor right) => left.CompareTo(right) < 0;
    public static bool operator <=(MonthlyTenor left, MonthlyTenor right) => left.CompareTo(right) <= 0;
    public static bool operator >(MonthlyTenor left, MonthlyTenor right) => left.CompareTo(right) > 0;
    public static bool operator >=(MonthlyTenor left, MonthlyTenor right) => left.CompareTo(right) >= 0;
}
