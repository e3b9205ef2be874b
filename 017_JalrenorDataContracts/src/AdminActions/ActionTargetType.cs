/*
 * Which kind of curve an admin action targets: price or FX.
 */
namespace Jalrenor.DataContracts.AdminActions;

public enum ActionTargetType
{
    PriceCurve,
    FxCurve
}
