/*
 * Narrows the shared settings map to the setting for one curve id.
 */
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Bands;

internal sealed class PriceCurveSettingObserver : IPriceCurveSettingObserver
{
    private readonly IPriceCurveSettingsProvider _priceCurveSettingsProvider;

    public PriceCurveSettingObserver(IPriceCurveSettingsProvider priceCurveSettingsProvider)
    {
        _priceCurveSettingsProvider = priceCurveSettingsProvider;
    }

    public IObservable<PriceCurveSetting> Observe(int curveId)
    {
        // GetValueOrDefault gives null when the curve has no setting, so a deleted setting shows
        // up as null. Fold keeps the same object for curves a push does not touch, so pushes for
        // other curves do not re-emit.
        return _priceCurveSettingsProvider.PriceCurveSettings
            .Where(settings => settings != null)
            .Select(settings => settings.GetValueOrDefault(curveId))
            .DistinctUntilChanged();
    }
}
