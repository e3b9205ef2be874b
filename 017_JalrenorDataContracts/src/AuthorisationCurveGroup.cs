/*
 * Pairs a curve group with a user's read and update rights on it; the two flags are independent
 * and fixed at construction.
 */
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.DataContracts;

public class AuthorisationCurveGroup
{
    public AuthorisationCurveGroup(CurveGroup curveGroup, bool canRead, bool canUpdate)
    {
        CurveGroup = curveGroup;
        CanRead = canRead;
        CanUpdate = canUpdate;
    }

    public CurveGroup CurveGroup { get; }
    public bool CanRead { get; }
    public bool CanUpdate { get; }
}
