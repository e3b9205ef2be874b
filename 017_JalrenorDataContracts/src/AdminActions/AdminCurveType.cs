/*
 * Four curve kinds for admin actions, against ActionTargetType's two.
 */
namespace Jalrenor.DataContracts.AdminActions;

public enum AdminCurveType
{
    Price,
    Manual,
    Formula,
    Fx
}
