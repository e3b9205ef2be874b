/*
 * Resets each daily price row to the server state held in a manual daily curve definition, and
 * drops any manual edits. For every row it sets the publisher-editor flags, then takes the mid
 * price from the override with the matching tenor and the EFP month and value from the matching
 * EFP narrative. Last, it works out EFP edit rights, which read the mid price and EFP month just
 * written, so that step has to run after the other two. A row marked new loses that flag once the
 * overrides reach its tenor.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.DailyPrice;

internal class DailyPriceCurveUpdateService : IDailyPriceCurveUpdateService
{
    public void UpdateDailyPrices(
        IList<DailyPriceRowViewModel> priceRows,
        ManualCurveDefinition<DailyTenor> dailyCurveDefinition,
        IList<EfpMonthItem> efpMonthItems,
        bool isPublisherEditor)
    {
        // The last override is taken as the highest tenor, so this relies on Overrides being in
        // ascending tenor order. With no overrides the value is null and no row loses its new
        // flag.
        var overridesMaxTenor =
            dailyCurveDefinition.Overrides.Any()
            ? dailyCurveDefinition.Overrides[^1].Tenor
            : (DailyTenor?)null;

        foreach (var row in priceRows)
        {
            UpdatePriceRowIsPublisherEditor(row, isPublisherEditor);

            UpdateDailyPriceFromOverrides(row, dailyCurveDefinition.Overrides);

            UpdateDailyPriceFromEfpNarratives(row, dailyCurveDefinition.EfpNarratives, efpMonthItems);

            UpdateCanEditEfpValues(row);

            // Extended rows covered by the latest curve overrides are no longer new rows.
            if (row.IsNewRow && overridesMaxTenor.HasValue)
            {
                if (row.DailyTenor <= overridesMaxTenor)
                {
                    row.IsNewRow = false;
                }
            }
        }
    }

    private static void UpdatePriceRowIsPublisherEditor(DailyPriceRowViewModel dailyPrice, bool isPublisherEditor)
    {
        dailyPrice.IsPublisherEditor = isPublisherEditor;
        dailyPrice.ManualPriceCell.IsPublisherEditor = isPublisherEditor;
        dailyPrice.EfpNarrative.IsPublisherEditor = isPublisherEditor;

        // Publisher editors see the tradeable toggle only on business days.
        dailyPrice.ShowIsTradeable = isPublisherEditor && dailyPrice.IsBusinessDay;
    }

    private static void UpdateDailyPriceFromOverrides(DailyPriceRowViewModel dailyPrice, IEnumerable<CurvePoint<DailyTenor>> curvePoints)
    {
        // A row with no matching override still goes through UpdateDailyPrice with null, so an
        // earlier server price is cleared, not kept.
        var curvePoint = curvePoints.FirstOrDefault(cp => cp.Tenor == dailyPrice.DailyTenor);

        if (curvePoint is not null)
        {
            UpdateDailyPrice(dailyPrice, curvePoint.Value is null ? null : Convert.ToDecimal(curvePoint.Value));
            return;
        }

        UpdateDailyPrice(dailyPrice, null);
    }

    private static void UpdateDailyPriceFromEfpNarratives(
        DailyPriceRowViewModel priceRow,
        IEnumerable<EfpNarrative<DailyTenor>>? efpNarratives,
        IList<EfpMonthItem> efpMonthItems)
    {
        // A null narrative list or a null entry falls through to clearing the EFP. An EFP month
        // missing from efpMonthItems gives a null month, but the value is still applied.
        var efpNarrative = efpNarratives?.FirstOrDefault(efp => efp?.Tenor == priceRow.DailyTenor);
        if (efpNarrative is not null)
        {
            var efpMonth = efpMonthItems.FirstOrDefault(m => m.Tenor == efpNarrative.EfpMonth);
            UpdateEfp(priceRow, efpMonth, efpNarrative.EfpValue is null ? null : Convert.ToDecimal(efpNarrative.EfpValue), efpMonthItems);
            return;
        }

        UpdateEfp(priceRow, null, null, efpMonthItems);
    }

    private static void UpdateCanEditEfpValues(DailyPriceRowViewModel priceRow)
    {
        // Both rights need a publisher editor and a mid price, and the value also needs a chosen
        // EFP month. Child narratives get neither right here.
        priceRow.EfpNarrative.CanEditEfpMonth = priceRow is { IsPublisherEditor: true, ManualPriceCell: { MidPrice: not null } }
                                                && !priceRow.EfpNarrative.IsChild;

        priceRow.EfpNarrative.CanEditEfpValue = priceRow is { IsPublisherEditor: true, ManualPriceCell: { MidPrice: not null }, EfpNarrative.EfpMonthItem: not null }
                                                && !priceRow.EfpNarrative.IsChild;
    }

    private static void UpdateDailyPrice(DailyPriceRowViewModel priceRow, decimal? value)
    {
        // Clearing the manual value and change flags before copying the server value drops pending
        // edits. Example: MidPriceManual 80.5 with an override of 79 ends showing 79, with
        // HasManualChange false.
        priceRow.Model().MidPriceManual = null;
        priceRow.Model().MidPriceServer = value;

        priceRow.ManualPriceCell.HasManualChange = false;
        priceRow.ManualPriceCell.CurveOverridesChanged = false;

        priceRow.ManualPriceCell.MidPrice = priceRow.Model().MidPriceServer;
    }

    private static void UpdateEfp(DailyPriceRowViewModel priceRow, EfpMonthItem? efpMonth, decimal? efpValue, IList<EfpMonthItem> efpMonthItems)
    {
        // The EFP is reset the same way: manual month and value are cleared, and the narrative is
        // marked unchanged.
        priceRow.Model().EfpMonthManual = null;
        priceRow.Model().EfpValueManual = null;
        priceRow.Model().EfpMonthServer = efpMonth?.Tenor;
        priceRow.Model().EfpValueServer = efpValue;

        priceRow.EfpNarrative.EfpMonthItem = efpMonth;
        priceRow.EfpNarrative.EfpValue = efpValue;
        priceRow.EfpNarrative.EfpMonthItems = efpMonthItems;
        priceRow.EfpNarrative.HasChanged = false;
    }
}
