/*
 * Regions a curve can belong to; Unspecified is the default value, zero.
 */
namespace Jalrenor.DataContracts.Curve;

public enum CurveRegion
{
    Unspecified,
    Americas,
    Asia,
    Europe
}
