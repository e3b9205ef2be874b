/*
 * Holds a settable, possibly null observable of manual-curve change flags.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.ManualCurve;

public class CurveEditSource: ICurveEditSource
{
	public IObservable<bool>? ManualCurveChanged { get;  set; }
}
