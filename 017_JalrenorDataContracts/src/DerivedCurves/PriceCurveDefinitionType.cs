namespace Jalrenor.DataContracts.DerivedCurves;

/// <summary>The kind of curve a <see cref="LinkedCurve"/> points at.</summary>
public enum PriceCurveDefinitionType
{
    PriceCurve,
    Manual,
    Base,
    FixedPrompt
}
