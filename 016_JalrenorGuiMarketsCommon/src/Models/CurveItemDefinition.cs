/*
 * Holds an immutable description of one curve item: its linked curve, group, name, display
 * precision and optional price curve id. The draft flag and pending curve id are set only through
 * object initializers.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Markets.Common.Models;

public class CurveItemDefinition
{
    public CurveItemDefinition(LinkedCurve linkedCurve, CurveGroup curveGroup, string name, int precision, int? priceCurveId = null)
    {
        LinkedCurve = linkedCurve;
        CurveGroup = curveGroup;
        Precision = precision;
        Name = name;
        PriceCurveId = priceCurveId;
    }

    public LinkedCurve LinkedCurve { get; }

    public CurveGroup CurveGroup { get; }

    public string Name { get; }

    public int Precision { get; }

    public int? PriceCurveId { get; }

    public bool IsDraft { get; init; }

    public int? PendingCurveId { get; init; }
}
