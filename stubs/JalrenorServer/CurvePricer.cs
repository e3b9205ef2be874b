// Stand-in for the backend server: builds a curve's current prices from the seeded mids and what clients published
// (manual and daily overrides, EFP narratives, tenor premiums, publisher spread multipliers, settings). No pricing engine.
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace JalrenorServer;

public class CurvePricer
{
    private readonly ServerState _state;

    public CurvePricer(ServerState state)
    {
        _state = state;
    }

    /// <summary>
    /// Mid = the seeded mid, replaced by the manual overrides (manual curves) and by the daily overrides or EFP narratives
    /// (daily tenors; an EFP narrative adds its value to the EFP month's mid of the seed's EfpCurve). Bid/ask = mid -/+ the publisher's tenor premium margin x the publisher's spread multiplier.
    /// Stale when the curve's setting is not tradeable or not publishable. Null for an unknown curve.
    /// </summary>
    public PriceCurve Price(LinkedCurve curve)
    {
        lock (_state.Sync)
        {
            var seed = _state.CurvePrices.Find(p => p.Curve == curve);
            var manual = ManualCurve(curve);
            var daily = _state.DailyOverrides.Find(d => d.Id == curve.Id);
            if (seed == null && manual == null && daily == null && !_state.PriceCurveDefinitions.Exists(d => d.Id == curve.Id))
            {
                return null;
            }

            var monthly = MonthlyMids(curve);
            var efpMonthly = seed?.EfpCurve == null ? monthly : MonthlyMids(seed.EfpCurve);
            var dailyMids = new SortedDictionary<DailyTenor, double?>();
            seed?.Daily.ForEach(p => dailyMids[p.Tenor] = p.Value);
            daily?.EfpNarratives?.Where(n => n?.EfpValue != null && efpMonthly.ContainsKey(n.EfpMonth))
                .ToList().ForEach(n => dailyMids[n.Tenor] = efpMonthly[n.EfpMonth] + n.EfpValue);
            daily?.Overrides.Where(p => p.Value != null).ToList().ForEach(p => dailyMids[p.Tenor] = p.Value);

            var setting = _state.PriceCurveSettings.Find(s => s.PriceCurveDefinitionId == curve.Id);
            var premium = setting == null ? null : _state.PublisherTenorPremiums.Find(p => p.PriceCurveId == curve.Id && p.PublisherId == setting.PublisherId);
            var multiplier = setting == null ? 1.0 : _state.Users.Find(u => u.Id == setting.PublisherId)?.SpreadMultiplier ?? 1.0;
            return new PriceCurve
            {
                Id = curve.Id,
                Timestamp = DateTime.UtcNow,
                Validity = setting != null && (!setting.IsTradeable || !setting.IsPublishable) ? ValidityIndicator.Stale : ValidityIndicator.Valid,
                MonthlyPrices = Prices(monthly, premium, multiplier),
                DailyPrices = Prices(dailyMids, premium, multiplier)
            };
        }
    }

    private ManualCurveDefinition<MonthlyTenor> ManualCurve(LinkedCurve curve) =>
        curve.DefinitionType == PriceCurveDefinitionType.Manual ? _state.ManualCurveDefinitions.Find(m => m.Id == curve.Id) : null;

    /// <summary>The seeded monthly mids with a manual curve's overrides laid over them.</summary>
    private SortedDictionary<MonthlyTenor, double?> MonthlyMids(LinkedCurve curve)
    {
        var mids = new SortedDictionary<MonthlyTenor, double?>();
        _state.CurvePrices.Find(p => p.Curve == curve)?.Monthly.ForEach(p => mids[p.Tenor] = p.Value);
        ManualCurve(curve)?.Overrides.ForEach(p => mids[p.Tenor] = p.Value);
        return mids;
    }

    private static TenorPrices<T> Prices<T>(SortedDictionary<T, double?> mids, PublisherTenorPremium premium, double multiplier) where T : ITenor
    {
        var prices = new TenorPrices<T>();
        foreach (var (tenor, mid) in mids)
        {
            var margin = premium?.TenorPremiums.Find(p => p.Tenor.Key == tenor.Key);
            prices.Tenors.Add(tenor);
            prices.MidPrices.Add(mid);
            prices.BidPrices.Add(mid - (margin?.BidMargin ?? 0) * multiplier);
            prices.AskPrices.Add(mid + (margin?.AskMargin ?? 0) * multiplier);
        }

        return prices;
    }

    /// <summary>
    /// Mid = the seeded mid; half-spread = the pips buffer of the period active now (latest start time not after the
    /// local time, business day or not) x 0.0001 x the FX setting's spread multiplier. Null for an unknown FX curve.
    /// </summary>
    public FxPriceCurve PriceFx(int fxCurveId)
    {
        lock (_state.Sync)
        {
            var definition = _state.FxCurveDefinitions.Find(d => d.Id == fxCurveId);
            if (definition == null)
            {
                return null;
            }

            var setting = _state.FxCurveSettings.Find(s => s.FxCurveDefinitionId == fxCurveId);
            var now = DateTime.Now;
            var isBusinessDay = now.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday);
            var pips = _state.FxCurvePipsBuffers.Find(b => b.FxCurveId == fxCurveId)?.PipsBufferPeriods
                .Where(p => p.IsBusinessDay == isBusinessDay && p.StartTime <= now.TimeOfDay)
                .OrderBy(p => p.StartTime).LastOrDefault()?.PipsBuffer ?? 0;
            var halfSpread = pips * 0.0001 * (setting?.SpreadMultiplier ?? 1.0);

            var prices = new TenorPrices<MonthlyTenor>();
            foreach (var point in _state.FxPrices.Find(p => p.FxCurveId == fxCurveId)?.Monthly.OrderBy(p => p.Tenor) ?? Enumerable.Empty<CurvePoint<MonthlyTenor>>())
            {
                prices.Tenors.Add(point.Tenor);
                prices.MidPrices.Add(point.Value);
                prices.BidPrices.Add(point.Value - halfSpread);
                prices.AskPrices.Add(point.Value + halfSpread);
            }

            return new FxPriceCurve
            {
                Id = fxCurveId,
                ProductName = definition.Name,
                PublisherId = setting?.PublisherId ?? 0,
                Publisher = _state.Users.Find(u => u.Id == setting?.PublisherId)?.DisplayName,
                Timestamp = DateTime.UtcNow,
                Tradeable = setting?.IsTradeable ?? false,
                IsVisible = true,
                Stale = setting == null || !setting.IsTradeable || !setting.IsPublishable,
                MonthlyPrices = prices
            };
        }
    }
}
