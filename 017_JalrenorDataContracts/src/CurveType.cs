/*
 * Kinds of curve; Price is the only member, with value zero.
 */
namespace Jalrenor.DataContracts;

public enum CurveType
{
    Price
}
