/*
 * Rebuilds the per-worksheet map of bound price cells from saved scratch pad settings by resolving
 * each saved binding item against a lookup of price cells by linked curve. The result is keyed by
 * worksheet id, then by the cell point where a saved binding list begins. Items that cannot be
 * resolved are dropped. Cell points and worksheets left with no resolved cells are left out, so
 * the result never holds an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.Dashboard.Common.Settings;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class ScratchPadSettingsRestorationService : IScratchPadSettingsRestorationService
{
    public Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>> GetPriceCellsFromSettings(
        DashboardScratchPadSettings scratchPadSettings,
        Dictionary<LinkedCurve, List<TenorPriceCell>> priceCurveLookup)
    {
        var dictionary = new Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>>();
        scratchPadSettings.WorksheetSettingsList.ForEach(worksheetSettings =>
        {
            var priceCellsByCellPoint = new Dictionary<CellPoint, IList<TenorPriceCell>>();
            worksheetSettings.WorksheetBindingListCollection.ForEach(list =>
            {
                // The saved column and row indices become the cell point key, column first.
                var cellPoint = new CellPoint(list.ColumnIndex, list.RowIndex);
                // Resolved cells keep the order of the saved items, and unresolved ones become
                // null and are filtered out.
                var priceCells = list.BindingListItems
                    .Select(item => GetPriceCellFromItem(item, priceCurveLookup))
                    .Where(item => item != null)!
                    .ToList<TenorPriceCell>()!;
                if (priceCells.Any())
                {
                    // Add throws if two saved lists in one worksheet share a cell point; the same
                    // holds for a repeated worksheet id below.
                    priceCellsByCellPoint.Add(cellPoint, priceCells);
                }
            }
            );
            if (priceCellsByCellPoint.Any()) dictionary.Add(worksheetSettings.WorksheetId, priceCellsByCellPoint);
        });
        return dictionary;
    }

    private static TenorPriceCell? GetPriceCellFromItem(BindingListItemSetting item,
        IReadOnlyDictionary<LinkedCurve, List<TenorPriceCell>> lookup)
    {
        // Only the PriceCurve definition of a curve is looked up.
        var link = new LinkedCurve(item.CurveId, PriceCurveDefinitionType.PriceCurve);
        // A curve with no entry in the lookup resolves to null.
        if (!lookup.TryGetValue(link, out var priceCells)) return null;
        // The first cell on the curve with the saved tenor is used, or null when no tenor matches.
        return priceCells.FirstOrDefault(pc => pc.Tenor == item.Tenor);

    }
}
