/*
 * Treats two users as equal when they have the same runtime type and grant read access to the same
 * curve groups and curve regions. Entries without CanRead are dropped, and the rest are sorted and
 * compared as sequences, so the order of permissions never affects the result.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Markets.Common.Comparers;

public class UserCurvePermissionsComparer : IEqualityComparer<User>
{
    public bool Equals(User x, User y)
    {
        if (ReferenceEquals(x, y)) return true;

        if (ReferenceEquals(x, null)) return false;

        if (ReferenceEquals(y, null)) return false;

        // A derived user type never equals a base one, even when its permissions match.
        if (x.GetType() != y.GetType()) return false;

        return CompareCurveGroups(x, y) && CompareCurveRegions(x, y);
    }

    private bool CompareCurveGroups(User x, User y) =>
        CurveGroupPermissions(x).SequenceEqual(CurveGroupPermissions(y));

    private bool CompareCurveRegions(User x, User y) =>
        CurveRegionPermissions(x).SequenceEqual(CurveRegionPermissions(y));

    /// <summary>
    /// Yields readable group ids in ascending order. A group listed twice yields its id twice, so
    /// duplicates change the result.
    /// </summary>
    private IEnumerable<int> CurveGroupPermissions(User user) =>
        user.CurveGroupPermissions
            .Where(p => p.CanRead)
            .OrderBy(p => p.CurveGroup.Id)
            .Select(p => p.CurveGroup.Id);

    private IEnumerable<CurveRegion> CurveRegionPermissions(User user) =>
        user.CurveRegionPermissions
            .Where(p => p.CanRead)
            .OrderBy(p => p.CurveRegion)
            .Select(p => p.CurveRegion);

    [ExcludeFromCodeCoverage]
    public int GetHashCode(User obj) => obj.GetHashCode();
}
