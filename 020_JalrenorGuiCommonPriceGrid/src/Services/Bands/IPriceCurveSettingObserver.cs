using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Bands;

public interface IPriceCurveSettingObserver
{
    /// <summary>
    /// The publication setting of the curve, null while it has none; emits again with each settings
    /// push that brings a new setting object for it.
    /// </summary>
    IObservable<PriceCurveSetting> Observe(int curveId);
}
