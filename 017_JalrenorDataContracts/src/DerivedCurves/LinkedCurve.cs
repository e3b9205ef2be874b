namespace Jalrenor.DataContracts.DerivedCurves;

/// <summary>Identifies a curve by Id and kind; equal when both match.</summary>
public record LinkedCurve(int Id, PriceCurveDefinitionType DefinitionType)
{
    /// <summary>True for curves derived from manual overrides.</summary>
    public bool IsDerivedCurve => DefinitionType == PriceCurveDefinitionType.Manual;
}
