/*
 * Recalculates child tenor premiums from a parent's bid margin, ask margin, or both. Each public
 * method walks only the rows whose premium is a child, through GetChildren, and hands the
 * arithmetic to the injected margin calculator. For each row it also passes whether the manual
 * price cell has a mid price and whether the row is extended. IsAutoUpdate is true on the premium
 * only while the calculator runs for that row and is reset straight after.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.Bands.TenorPremiums;

internal class LinkedPremiumsUpdateFromParentService : ILinkedPremiumsUpdateFromParentService
{
    private readonly ITenorPremiumsMarginCalculator _calculator;

    public LinkedPremiumsUpdateFromParentService(ITenorPremiumsMarginCalculator calculator)
    {
        _calculator = calculator;
    }

    public void UpdateBidAskMarginsFromParent(
        decimal? bidMargin,
        decimal? askMargin,
        IEnumerable<DailyPriceRowViewModel> dailyPriceRows)
    {
        foreach (var row in GetChildren(dailyPriceRows))
        {
            // The flag is set before the calculation and cleared after it, so it covers only the
            // writes the calculator makes to this row.
            row.TenorPremium.IsAutoUpdate = true;
            _calculator.CalculateTenorPremiumFromBidAskMargins(
                row.TenorPremium,
                bidMargin,
                askMargin,
                row.ManualPriceCell.MidPrice != null,
                row.IsExtended);
            row.TenorPremium.IsAutoUpdate = false;
        }
    }

    public void UpdateBidMarginsFromParent(decimal? bidMargin, IEnumerable<DailyPriceRowViewModel> dailyPriceRows)
    {
        foreach (var row in GetChildren(dailyPriceRows))
        {
            row.TenorPremium.IsAutoUpdate = true;
            _calculator.CalculateTenorPremiumFromBidMargin(
                row.TenorPremium,
                bidMargin,
                row.ManualPriceCell.MidPrice != null,
                row.IsExtended);
            row.TenorPremium.IsAutoUpdate = false;
        }
    }

    public void UpdateAskMarginsFromParent(decimal? askMargin, IEnumerable<DailyPriceRowViewModel> dailyPriceRows)
    {
        foreach (var row in GetChildren(dailyPriceRows))
        {
            row.TenorPremium.IsAutoUpdate = true;
            _calculator.CalculateTenorPremiumFromAskMargin(
                row.TenorPremium,
                askMargin,
                row.ManualPriceCell.MidPrice != null,
                row.IsExtended);
            row.TenorPremium.IsAutoUpdate = false;
        }
    }

    /// <summary>
    /// Where is deferred, so the rows are filtered as the caller iterates them, and a list with no
    /// children makes the callers do nothing.
    /// </summary>
    private static IEnumerable<DailyPriceRowViewModel> GetChildren(IEnumerable<DailyPriceRowViewModel> dailyPriceRows)
    {
        return dailyPriceRows.Where(row => row.TenorPremium.IsChild);
    }
}
