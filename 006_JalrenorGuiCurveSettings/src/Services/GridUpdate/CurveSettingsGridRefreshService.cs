/*
 * Merges three streams into one refresh event for the curve settings grid: price curve settings,
 * FX curve settings and the per-curve publisher tenor premiums. Null values are dropped from each
 * source. CombineLatest then pairs the newest value of every source whenever any of them changes,
 * and Throttle damps bursts so the grid is rebuilt at most once per quiet period.
 * CurveSettingsGridRefreshArgs carries the three values to subscribers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.CurveSettings.Services.Premiums;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.CurveSettings.Services.GridUpdate;

/// <summary>
/// Observes the priceCurveSettings provider, the fxCurveSettings provider and the premium lookup service for changes, publishing a CurveSettingsGridRefreshArgs upon any variation 
/// </summary>
internal class CurveSettingsGridRefreshService : ICurveSettingsGridRefreshService
{
    private readonly IPriceCurveSettingsProvider _priceCurveSettingsProvider;
    private readonly IFxCurveSettingsProvider _fxCurveSettingsProvider;
    private readonly ITenorPremiumsLookupService _tenorPremiumsLookupService;
    private readonly ISchedulerProvider _schedulerProvider;

    public CurveSettingsGridRefreshService(IPriceCurveSettingsProvider priceCurveSettingsProvider, IFxCurveSettingsProvider fxCurveSettingsProvider, ITenorPremiumsLookupService tenorPremiumsLookupService, ISchedulerProvider schedulerProvider)
    {
        _priceCurveSettingsProvider = priceCurveSettingsProvider;
        _fxCurveSettingsProvider = fxCurveSettingsProvider;
        _tenorPremiumsLookupService = tenorPremiumsLookupService;
        _schedulerProvider = schedulerProvider;
    }

    public IObservable<CurveSettingsGridRefreshArgs> CurveSettingsGridRefresh()
    {
        // Nulls are filtered before combining, so a null from one provider never reaches the args
        // and never replaces that source's latest value.
        var priceCurveSettings = _priceCurveSettingsProvider.PriceCurveSettings.Where(settings => settings != null);
        var fxCurveSettings = _fxCurveSettingsProvider.FxCurveSettings.Where(settings => settings != null);
        var premiums = _tenorPremiumsLookupService.CurvePremiums.Where(premiums => premiums != null);

        // CombineLatest stays silent until each source has produced at least one non-null value;
        // after that, a change in any one source re-emits with the other two sources' last values.
        // Only the price settings are copied, through Values.ToArray(); the FX list and the
        // premiums map are passed on as emitted. Throttle holds each value for 500 ms on the
        // task-pool scheduler and drops it if another arrives, so three changes 100 ms apart yield
        // one event 500 ms after the last.
        return priceCurveSettings.CombineLatest(fxCurveSettings, premiums, (c, fx, tp) =>
                new CurveSettingsGridRefreshArgs(c.Values.ToArray(), fx, tp))
            .Throttle(TimeSpan.FromMilliseconds(500), _schedulerProvider.TaskPool);
    }
}

/// <summary>
/// Holds one set of grid inputs; the premiums map is keyed by price curve id, then by publisher id.
/// </summary>
public class CurveSettingsGridRefreshArgs
{
    public CurveSettingsGridRefreshArgs(
        IList<PriceCurveSetting> priceCurveSettings,
        IList<FxCurveSetting> fxCurveSettings,
        IReadOnlyDictionary<int, Dictionary<int, PublisherTenorPremium>> publisherTenorPremiums)
    {
        PriceCurveSettings = priceCurveSettings;
        FxCurveSettings = fxCurveSettings;
        PublisherTenorPremiums = publisherTenorPremiums;
    }

    public IList<PriceCurveSetting> PriceCurveSettings { get; init; }

    public IList<FxCurveSetting> FxCurveSettings { get; set; }

    public IReadOnlyDictionary<int, Dictionary<int, PublisherTenorPremium>> PublisherTenorPremiums { get; set; }
}
