namespace Jalrenor.DataContracts;

/// <summary>
/// A price tenor (day, week, month, quarter or year). The Key is unique across tenor kinds and
/// can be turned back into the tenor with <see cref="TenorConverter.CreateFromKey"/>.
/// </summary>
public interface ITenor
{
    string Key { get; }

    /// <summary>Sortable number: yyyyMMdd for days and weeks, yyyyMM for months, yyyyQ for quarters, yyyy for years.</summary>
    int GetTenorValue();

    /// <summary>The first day the tenor covers.</summary>
    DateTime StartDate();
}
