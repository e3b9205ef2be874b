using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common.Services;

public interface IFxCurveSettingsProvider
{
    /// <summary>
    /// Every known FX curve setting, one per FX curve; a new list on each change. Null until the
    /// first settings arrive, then replays the latest.
    /// </summary>
    IObservable<List<FxCurveSetting>> FxCurveSettings { get; }
}
