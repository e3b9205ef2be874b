using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common.Services;

public interface IPriceCurveSettingsProvider
{
    /// <summary>
    /// Every known price curve setting keyed by PriceCurveDefinitionId; a new dictionary on each
    /// change. Null until the first settings arrive, then replays the latest.
    /// </summary>
    IObservable<Dictionary<int, PriceCurveSetting>> PriceCurveSettings { get; }
}
