/*
 * Read-only pips buffer periods for one FX curve, with its entity status; the constructor stores
 * the given array itself, not a copy.
 */
namespace Jalrenor.DataContracts;

public class FxCurvePipsBuffer
{
    public FxCurvePipsBuffer(int fxCurveId, PipsBufferPeriod[] pipsBufferPeriods, EntityStatus status)
    {
        FxCurveId = fxCurveId;
        PipsBufferPeriods = pipsBufferPeriods;
        Status = status;
    }

    public int FxCurveId { get; }
    public PipsBufferPeriod[] PipsBufferPeriods { get; }
    public EntityStatus Status { get; }
}
