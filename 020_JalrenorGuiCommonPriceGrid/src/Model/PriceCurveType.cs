namespace Jalrenor.Gui.Common.PriceGrid.Model;

/// <summary>
/// Where a grid column's prices come from: a live price curve, a manual curve or a base curve.
/// </summary>
public enum PriceCurveType
{
    PriceCurve,
    Manual,
    Base
}
