/*
 * Applies one live price curve snapshot to the grid's price cells, first for weekly rows and then
 * for daily rows. For each tenor type it builds a lookup from tenor key to mid price and matches
 * it against the cells of that row type. Each cell's Info() object takes the incoming values at
 * once. The cell's own displayed properties change only through actions handed to the dispatcher,
 * and only when they differ from the new values. Cells whose tenor has no price in the snapshot
 * are cleared.
 */
namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice;

using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

using System.Globalization;

using DataContracts;
using DataContracts.Curve;

using Gui.Dashboard.DailyPricing.Models;

class LivePriceCellsUpdateService : ILivePriceCellsUpdateService
{
    public void UpdatePriceCells(IList<LivePriceCell> priceCells, PriceCurve priceCurve, IDispatcherExecutionService dispatcher)
    {
        // One validity flag covers the whole curve, so every updated cell gets the same stale
        // state.
        var stale = priceCurve.Validity is ValidityIndicator.Stale;

        UpdatePricesByTenorType(priceCells, priceCurve.WeeklyPrices, RowTenorType.WeeklyTenor, priceCurve.Timestamp, stale, dispatcher);
        UpdatePricesByTenorType(priceCells, priceCurve.DailyPrices, RowTenorType.DailyTenor, priceCurve.Timestamp, stale, dispatcher);
    }

    private static void UpdatePricesByTenorType<T>(IEnumerable<LivePriceCell> priceCells, TenorPrices<T> tenorPrices, RowTenorType rowTenorType, DateTime timestamp, bool stale, IDispatcherExecutionService dispatcher)
        where T : ITenor
    {
        // The lookup is built per tenor type, so weekly and daily keys are matched only against
        // rows of their own type.
        var tenorPriceLookup = GetTenorPriceLookup(tenorPrices);

        UpdatePriceCells(priceCells.Where(pc => pc.RowTenorType == rowTenorType), tenorPriceLookup, timestamp, stale, dispatcher);
    }

    private static Dictionary<string, double?> GetTenorPriceLookup<T>(TenorPrices<T> tenorPrices)
        where T : ITenor
    {
        var tenorPriceLookup = new Dictionary<string, double?>();

        // If the prices or their tenor list are null, the count comparison is false and the loop
        // never runs. The empty lookup then sends every cell of this row type down the unallocated
        // path. MidPrices is read at the same index as Tenors, and Add throws if a tenor key
        // repeats.
        for (var n = 0; n < tenorPrices?.Tenors?.Count; ++n)
        {
            var tenor = tenorPrices.Tenors[n];
            var price = tenorPrices.MidPrices[n];

            tenorPriceLookup.Add(tenor.Key, price);
        }

        return tenorPriceLookup;
    }

    private static void UpdatePriceCells(IEnumerable<LivePriceCell> priceCells, IReadOnlyDictionary<string, double?> tenorPriceLookup, DateTime timestamp, bool stale, IDispatcherExecutionService dispatcher)
    {
        foreach (var priceCell in priceCells)
        {
            // A tenor that is present with a null price still counts as allocated, and it gets a
            // null mid price rather than being cleared.
            if (!tenorPriceLookup.TryGetValue(priceCell.Info().Tenor.Key, out var midPrice))
            {
                UpdateUnAllocatedPriceCell(priceCell, stale, dispatcher);
            }
            else
            {
                UpdateAllocatedPriceCell(priceCell, midPrice, stale, timestamp, dispatcher);
            }
        }
    }

    private static void UpdateAllocatedPriceCell(LivePriceCell priceCell, double? midPrice, bool stale, DateTime timestamp, IDispatcherExecutionService dispatcher)
    {
        priceCell.Info().MidPrice = midPrice;
        priceCell.Info().IsStale = stale;

        UpdateTimestampToolTip(priceCell, timestamp);

        // priceCell.MidPrice still holds the displayed value, because no scheduled action has run
        // yet, and Info() already holds the new one. Comparing the two gives both the direction
        // and the change flag.
        priceCell.Info().PriceDirection = GetPriceDirection(priceCell.MidPrice, priceCell.Info().MidPrice, out var priceChanged);

        if (priceChanged)
        {
            // The action reads Info() when it runs, not when it is queued, so it applies whatever
            // value is newest at that time.
            dispatcher.Schedule(() =>
            {
                priceCell.MidPrice = priceCell.Info().MidPrice;
            });
        }

        // A None direction is never pushed, so an unchanged price keeps showing its last Up or
        // Down direction.
        if (priceCell.Info().PriceDirection is not PriceDirection.None && priceCell.Info().PriceDirection != priceCell.PriceDirection)
        {
            dispatcher.Schedule(() =>
            {
                priceCell.PriceDirection = priceCell.Info().PriceDirection;
            });
        }

        if (priceCell.IsStale != priceCell.Info().IsStale)
        {
            dispatcher.Schedule(() =>
            {
                priceCell.IsStale = priceCell.Info().IsStale;
            });
        }
    }

    /// <summary>
    /// The prices are compared as decimals. For example, a shown 101.5 and a server 101.75 give Up
    /// with priceChanged true. A shown 101.5 and a null server price give None, but priceChanged is
    /// still true, so the null is applied.
    /// </summary>
    private static PriceDirection GetPriceDirection(double? midPrice, double? midPriceServer, out bool priceChanged)
    {
        var price = midPrice is not null ? Convert.ToDecimal(midPrice, CultureInfo.InvariantCulture) : (decimal?) null;
        var priceServer = midPriceServer is not null ? Convert.ToDecimal(midPriceServer, CultureInfo.InvariantCulture) : (decimal?) null;

        priceChanged = price != priceServer;

        if (price is null || priceServer is null || price == priceServer)
        {
            return PriceDirection.None;
        }

        return priceServer > price ? PriceDirection.Up : PriceDirection.Down;
    }

    private static void UpdateUnAllocatedPriceCell(LivePriceCell priceCell, bool isStale, IDispatcherExecutionService dispatcher)
    {
        UpdateTimestampToolTip(priceCell, null);

        // Info() is cleared at once, but the displayed price is cleared only by the scheduled
        // action below.
        priceCell.Info().MidPrice = null;

        // Info() staleness is written only when it changes, unlike the allocated path, which
        // always writes it.
        if (priceCell.Info().IsStale != isStale)
        {
            priceCell.Info().IsStale = isStale;

            dispatcher.Schedule(() =>
            {
                priceCell.IsStale = priceCell.Info().IsStale;
            });
        }

        if (priceCell.MidPrice is not null)
        {
            dispatcher.Schedule(() =>
            {
                priceCell.MidPrice = null;
            });
        }

        if (priceCell.PriceDirection != PriceDirection.None)
        {
            dispatcher.Schedule(() =>
            {
                priceCell.PriceDirection = PriceDirection.None;
            });
        }
    }

    private static void UpdateTimestampToolTip(LivePriceCell priceCellViewModel, DateTime? timestamp)
    {
        priceCellViewModel.Info().Timestamp = timestamp;

        if (priceCellViewModel.Info().Timestamp is null)
        {
            priceCellViewModel.ToolTip = null;

            return;
        }

        // The tooltip shows the timestamp converted to UTC and formatted with the current
        // culture's default date format.
        priceCellViewModel.ToolTip = $"{priceCellViewModel.Info().Timestamp?.ToUniversalTime()}";
    }
}
