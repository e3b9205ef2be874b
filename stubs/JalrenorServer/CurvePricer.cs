// Stand-in for the backend server: builds a curve's current prices from the seeded mids and what clients published
// (manual and daily overrides, EFP narratives, tenor premiums, publisher spread multipliers, settings, formula curves),
// with quarters and years from their months and the prices at the server's start as the previous close. No pricing engine.
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace JalrenorServer;

public class CurvePricer
{
    private readonly ServerState _state;

    /// <summary>The mids of each seeded curve at the server's start, by tenor key: the previous close.</summary>
    private readonly Dictionary<LinkedCurve, Dictionary<string, double?>> _closes = new();

    public CurvePricer(ServerState state)
    {
        _state = state;
        foreach (var curve in state.CurvePrices.Select(p => p.Curve))
        {
            var (monthly, daily) = Mids(curve);
            _closes[curve] = monthly.Select(p => (p.Key.Key, p.Value)).Concat(daily.Select(p => (p.Key.Key, p.Value))).ToDictionary();
        }
    }

    /// <summary>
    /// Bid/ask = mid -/+ the publisher's tenor premium margin x the publisher's spread multiplier; a quarter or a year
    /// whose months are all priced = the means of their prices. Stale when the curve's setting is not tradeable or not
    /// publishable. A formula curve that can't be priced has no prices. Null for an unknown curve.
    /// </summary>
    public PriceCurve Price(LinkedCurve curve)
    {
        lock (_state.Sync)
        {
            if (!_state.CurvePrices.Exists(p => p.Curve == curve) && ManualCurve(curve) == null && !_state.DailyOverrides.Exists(d => d.Id == curve.Id)
                && !_state.PriceCurveDefinitions.Exists(d => d.Id == curve.Id))
            {
                return null;
            }

            var (monthlyMids, dailyMids) = Mids(curve);
            var close = _closes.GetValueOrDefault(curve);
            var setting = _state.PriceCurveSettings.Find(s => s.PriceCurveDefinitionId == curve.Id);
            var premium = setting == null ? null : _state.PublisherTenorPremiums.Find(p => p.PriceCurveId == curve.Id && p.PublisherId == setting.PublisherId);
            var multiplier = setting == null ? 1.0 : _state.Users.Find(u => u.Id == setting.PublisherId)?.SpreadMultiplier ?? 1.0;
            var monthly = Prices(monthlyMids, premium, multiplier, close);
            return new PriceCurve
            {
                Id = curve.Id,
                Timestamp = DateTime.UtcNow,
                Validity = setting != null && (!setting.IsTradeable || !setting.IsPublishable) ? ValidityIndicator.Stale : ValidityIndicator.Valid,
                MonthlyPrices = monthly,
                QuarterlyPrices = Periods(monthly, m => new QuarterlyTenor((short)m.Year, (short)((m.Month + 2) / 3)), 3),
                AnnualPrices = Periods(monthly, m => new AnnualTenor(m.Year), 12),
                DailyPrices = Prices(dailyMids, premium, multiplier, close)
            };
        }
    }

    /// <summary>
    /// A pricing failure for each formula curve in use (no new or modify draft) that names one of
    /// <paramref name="curveIds"/> and can't be priced, related to the first of those it names.
    /// </summary>
    public List<PricingFailure> FormulaFailures(List<int> curveIds)
    {
        lock (_state.Sync)
        {
            var failures = new List<PricingFailure>();
            foreach (var formula in _state.PriceCurveDefinitions.Where(d => !string.IsNullOrEmpty(d.PriceFormula) && d.Status is not (EntityStatus.PendingNew or EntityStatus.PendingUpdate)))
            {
                var related = Formula.References(formula.PriceFormula).Select(r => Named(r)?.Id).FirstOrDefault(id => id != null && curveIds.Contains(id.Value));
                if (related == null)
                {
                    continue;
                }

                try
                {
                    MonthlyMids(new LinkedCurve(formula.Id, PriceCurveDefinitionType.PriceCurve), []);
                }
                catch (FormulaException e)
                {
                    failures.Add(new PricingFailure { PriceCurveId = formula.Id, Reason = e.Message, RelatedCurveId = related, Details = e.Details });
                }
            }

            return failures;
        }
    }

    /// <summary>
    /// Mid = the seeded mid, replaced by the manual overrides (manual curves) and by the daily overrides or EFP narratives
    /// (daily tenors; an EFP narrative adds its value to the EFP month's mid of the seed's EfpCurve); a formula curve's
    /// months from its formula (none when it can't be priced).
    /// </summary>
    private (SortedDictionary<MonthlyTenor, double?> Monthly, SortedDictionary<DailyTenor, double?> Daily) Mids(LinkedCurve curve)
    {
        var seed = _state.CurvePrices.Find(p => p.Curve == curve);
        var daily = _state.DailyOverrides.Find(d => d.Id == curve.Id);
        SortedDictionary<MonthlyTenor, double?> monthly;
        try
        {
            monthly = MonthlyMids(curve, []);
        }
        catch (FormulaException)
        {
            monthly = [];
        }

        var efpMonthly = seed?.EfpCurve == null ? monthly : MonthlyMids(seed.EfpCurve, []);
        var dailyMids = new SortedDictionary<DailyTenor, double?>();
        seed?.Daily.ForEach(p => dailyMids[p.Tenor] = p.Value);
        daily?.EfpNarratives?.Where(n => n?.EfpValue != null && efpMonthly.ContainsKey(n.EfpMonth))
            .ToList().ForEach(n => dailyMids[n.Tenor] = efpMonthly[n.EfpMonth] + n.EfpValue);
        daily?.Overrides.Where(p => p.Value != null).ToList().ForEach(p => dailyMids[p.Tenor] = p.Value);
        return (monthly, dailyMids);
    }

    private ManualCurveDefinition<MonthlyTenor> ManualCurve(LinkedCurve curve) =>
        curve.DefinitionType == PriceCurveDefinitionType.Manual ? _state.ManualCurveDefinitions.Find(m => m.Id == curve.Id) : null;

    /// <summary>
    /// The seeded monthly mids with a manual curve's overrides laid over them, or a formula curve's from the curves its
    /// formula names (<paramref name="pricing"/>: the formula curves whose formulas name this one).
    /// </summary>
    private SortedDictionary<MonthlyTenor, double?> MonthlyMids(LinkedCurve curve, HashSet<int> pricing)
    {
        var formula = curve.DefinitionType == PriceCurveDefinitionType.PriceCurve
            ? _state.PriceCurveDefinitions.Find(d => d.Id == curve.Id && !string.IsNullOrEmpty(d.PriceFormula)) : null;
        if (formula != null)
        {
            var path = new HashSet<int>(pricing) { curve.Id };
            return path.Count > pricing.Count
                ? Formula.Price(formula.PriceFormula, reference => MonthlyMids(NamedCurve(reference), path))
                : throw new FormulaException("Formula names itself", formula.Name);
        }

        var mids = new SortedDictionary<MonthlyTenor, double?>();
        _state.CurvePrices.Find(p => p.Curve == curve)?.Monthly.ForEach(p => mids[p.Tenor] = p.Value);
        ManualCurve(curve)?.Overrides.ForEach(p => mids[p.Tenor] = p.Value);
        return mids;
    }

    /// <summary>The price curve a formula names: "[Curve Name]" by its name, "C&lt;id&gt;" by its id; null when none is.</summary>
    private PriceCurveDefinition Named(string reference) => reference[0] == '['
        ? _state.PriceCurveDefinitions.Find(d => string.Equals(d.Name, reference[1..^1], StringComparison.OrdinalIgnoreCase))
        : _state.PriceCurveDefinitions.Find(d => "C" + d.Id == reference);

    /// <summary>The curve a formula names, as a manual curve when it has manual overrides.</summary>
    private LinkedCurve NamedCurve(string reference)
    {
        var definition = Named(reference) ?? throw new FormulaException("Unknown curve", reference);
        var manual = _state.ManualCurveDefinitions.Exists(m => m.Id == definition.Id);
        return new LinkedCurve(definition.Id, manual ? PriceCurveDefinitionType.Manual : PriceCurveDefinitionType.PriceCurve);
    }

    private static TenorPrices<T> Prices<T>(SortedDictionary<T, double?> mids, PublisherTenorPremium premium, double multiplier,
                                            Dictionary<string, double?> close) where T : ITenor
    {
        var prices = new TenorPrices<T>();
        foreach (var (tenor, mid) in mids)
        {
            var margin = premium?.TenorPremiums.Find(p => p.Tenor.Key == tenor.Key);
            prices.Tenors.Add(tenor);
            prices.MidPrices.Add(mid);
            prices.BidPrices.Add(mid - (margin?.BidMargin ?? 0) * multiplier);
            prices.AskPrices.Add(mid + (margin?.AskMargin ?? 0) * multiplier);
            prices.PrevClosePrices.Add(close?.GetValueOrDefault(tenor.Key));
        }

        return prices;
    }

    /// <summary>Each period of <paramref name="length"/> months whose months are all priced, at the means of their prices.</summary>
    private static TenorPrices<T> Periods<T>(TenorPrices<MonthlyTenor> months, Func<MonthlyTenor, T> period, int length) where T : ITenor
    {
        var prices = new TenorPrices<T>();
        foreach (var group in Enumerable.Range(0, months.Tenors.Count).GroupBy(i => period(months.Tenors[i])).Where(g => g.Count() == length))
        {
            double? Mean(List<double?> values) => group.Select(i => values[i]).Aggregate((a, b) => a + b) / length;
            if (Mean(months.MidPrices) != null)
            {
                prices.Tenors.Add(group.Key);
                prices.MidPrices.Add(Mean(months.MidPrices));
                prices.BidPrices.Add(Mean(months.BidPrices));
                prices.AskPrices.Add(Mean(months.AskPrices));
                prices.PrevClosePrices.Add(Mean(months.PrevClosePrices));
            }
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
