namespace Jalrenor.DataContracts;

/// <summary>What the month-end roll does with a manual curve.</summary>
public enum EomRollAction
{
    SetToFlatPriceCurve
}
