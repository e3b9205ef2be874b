namespace Jalrenor.DataContracts.DerivedCurves;

/// <summary>A manual price at one tenor.</summary>
public class CurvePoint<T> where T : ITenor
{
    public CurvePoint(T tenor, double? value)
    {
        Tenor = tenor;
        Value = value;
    }

    public T Tenor { get; }
    public double? Value { get; }
}
