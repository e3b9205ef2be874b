/*
 * Units for quantities; Unspecified comes first, so it is the default value.
 */
namespace Jalrenor.DataContracts;

public enum UnitOfMeasure
{
    Unspecified,
    Barrels,
    MetricTonnes,
    CubicMetres,
    Gallons
}
