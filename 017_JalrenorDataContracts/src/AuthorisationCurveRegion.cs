/*
 * Pairs a curve region with a user's read and update rights on it; the two flags are independent
 * and fixed at construction.
 */
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.DataContracts;

public class AuthorisationCurveRegion
{
    public AuthorisationCurveRegion(CurveRegion curveRegion, bool canRead, bool canUpdate)
    {
        CurveRegion = curveRegion;
        CanRead = canRead;
        CanUpdate = canUpdate;
    }

    public CurveRegion CurveRegion { get; }
    public bool CanRead { get; }
    public bool CanUpdate { get; }
}
