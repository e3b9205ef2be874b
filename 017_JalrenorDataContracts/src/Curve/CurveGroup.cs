/*
 * Named curve group identified by Id; Name starts empty.
 */
namespace Jalrenor.DataContracts.Curve;

public class CurveGroup : IIdentifiable
{
    public int Id { get; init; }
    public string Name { get; init; } = "";
}
