using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common;

/// <summary>
/// Curve groups are the same group when their ids match.
/// </summary>
public class CurveGroupIdComparer : IEqualityComparer<CurveGroup>
{
    public bool Equals(CurveGroup? x, CurveGroup? y) => x?.Id == y?.Id;

    public int GetHashCode(CurveGroup obj) => obj.Id;
}
