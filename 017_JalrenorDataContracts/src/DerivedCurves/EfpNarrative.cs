namespace Jalrenor.DataContracts.DerivedCurves;

/// <summary>Prices a tenor as the EFP month's price plus the EFP value.</summary>
public class EfpNarrative<T> where T : ITenor
{
    public EfpNarrative(T tenor, MonthlyTenor efpMonth, double? efpValue)
    {
        Tenor = tenor;
        EfpMonth = efpMonth;
        EfpValue = efpValue;
    }

    public T Tenor { get; }
    public MonthlyTenor EfpMonth { get; }
    public double? EfpValue { get; }
}
