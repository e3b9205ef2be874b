/*
 * Turns a curve's setting stream into publication state for one user: the publisher id (0 with no
 * setting), whether that user publishes, and whether the curve is externally sourced.
 * DistinctUntilChanged compares the records by value, so repeated settings that give the same
 * state are dropped.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

internal class PublicationChangedObserver : IPublicationChangedObserver
{
    private readonly IPriceCurveSettingObserver _priceCurveSettingObserver;

    public PublicationChangedObserver(IPriceCurveSettingObserver priceCurveSettingObserver)
    {
        _priceCurveSettingObserver = priceCurveSettingObserver;
    }

    /// <summary>
    /// From the curve's publication setting; a curve without one has no publisher (0).
    /// </summary>
    public IObservable<PublicationChangedArgs> PublicationChanged(int curveId, int userId) =>
        _priceCurveSettingObserver.Observe(curveId)
            .Select(setting => new PublicationChangedArgs(
                setting?.PublisherId ?? 0,
                setting != null && setting.PublisherId == userId,
                setting?.IsExternallySourced ?? false))
            .DistinctUntilChanged();
}
