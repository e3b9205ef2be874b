/*
 * Calendar quarter as a value type, equal, hashed and ordered by its yyyyQ number, which also
 * forms its 'Q' Key.
 */
namespace Jalrenor.DataContracts;

public readonly struct QuarterlyTenor : ITenor, IEquatable<QuarterlyTenor>, IComparable<QuarterlyTenor>, IComparable
{
    public QuarterlyTenor(short year, short quarter)
    {
        // Both constructors validate here; 20255 splits into year 2025 and quarter 5 and throws,
        // which TenorConverter turns into null.
        if (quarter is < 1 or > 4) throw new ArgumentOutOfRangeException(nameof(quarter));
        Year = year;
        Quarter = quarter;
    }

    /// <summary>Builds the tenor from its yyyyQ value, e.g. 20251.</summary>
    public QuarterlyTenor(int yyyyQ) : this((short)(yyyyQ / 10), (short)(yyyyQ % 10))
    {
    }

    public short Year { get; }
    public short Quarter { get; }
    public string Key => "Q" + GetTenorValue();

    public int GetTenorValue() => Year * 10 + Quarter;
    /// <summary>
    /// Quarter 3 starts in month (3 - 1) * 3 + 1 = 7, so 2025 Q3 begins on 1 July 2025.
    /// </summary>
    public DateTime StartDate() => new(Year, (Quarter - 1) * 3 + 1, 1);

    public bool Equals(QuarterlyTenor other) => GetTenorValue() == other.GetTenorValue();
    public override bool Equals(object? obj) => obj is QuarterlyTenor other && Equals(other);
    public override int GetHashCode() => GetTenorValue();
    public int CompareTo(QuarterlyTenor other) => GetTenorValue().CompareTo(other.GetTenorValue());
    public int CompareTo(object? obj) => obj is QuarterlyTenor other ? CompareTo(other) : 1;
    public override string ToString() => Key;
}
