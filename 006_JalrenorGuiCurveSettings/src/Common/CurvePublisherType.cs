/*
 * Tells apart a publisher row that concerns a price curve from one that concerns an FX curve.
 */
namespace Jalrenor.Gui.CurveSettings.Common;

public enum CurvePublisherType
{
    PriceCurve,
    FxCurve
}
