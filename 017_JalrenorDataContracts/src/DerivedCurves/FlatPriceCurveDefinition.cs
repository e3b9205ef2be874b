namespace Jalrenor.DataContracts.DerivedCurves;

/// <summary>A curve the month-end roll flattens to the price at its anchor point of the spread curve.</summary>
public class FlatPriceCurveDefinition<T> where T : ITenor
{
    public int Id { get; init; }
    public string Name { get; init; } = "";
    public LinkedCurve SpreadLinkedCurve { get; init; } = new(0, PriceCurveDefinitionType.PriceCurve);
    public AnchorPoint AnchorPoint { get; init; } = new();
}
