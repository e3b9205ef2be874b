namespace Jalrenor.DataContracts.DerivedCurves;

/// <summary>The point a flat price curve is anchored at, counted from 1.</summary>
public class AnchorPoint
{
    public int OneBasedIndex { get; init; }
}
