using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common.Extensions;

public static class CurveGroupExtensions
{
    /// <summary>
    /// The FX curve group is the one named "FX".
    /// </summary>
    public static bool IsFx(this CurveGroup curveGroup) =>
        string.Equals(curveGroup.Name, "FX", StringComparison.OrdinalIgnoreCase);
}
