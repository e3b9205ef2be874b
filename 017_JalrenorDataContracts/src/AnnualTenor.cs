/*
 * Tenor for one calendar year that equates, hashes and orders by Year alone.
 */
namespace Jalrenor.DataContracts;

public readonly struct AnnualTenor : ITenor, IEquatable<AnnualTenor>, IComparable<AnnualTenor>, IComparable
{
    /// <summary>Builds the tenor from the year as text, e.g. "2025".</summary>
    public AnnualTenor(string year) : this(int.Parse(year))
    {
    }

    public AnnualTenor(int year)
    {
        Year = year;
    }

    public int Year { get; }
    /// <summary>
    /// For example, year 2025 gives key Y2025, which ToString also returns.
    /// </summary>
    public string Key => "Y" + Year;

    public int GetTenorValue() => Year;
    public DateTime StartDate() => new(Year, 1, 1);

    public bool Equals(AnnualTenor other) => Year == other.Year;
    public override bool Equals(object? obj) => obj is AnnualTenor other && Equals(other);
    public override int GetHashCode() => Year;
    public int CompareTo(AnnualTenor other) => Year.CompareTo(other.Year);
    /// <summary>
    /// Any object that is not an AnnualTenor, null included, compares as smaller, so this returns
    /// 1.
    /// </summary>
    public int CompareTo(object? obj) => obj is AnnualTenor other ? CompareTo(other) : 1;
    public override string ToString() => Key;
}
