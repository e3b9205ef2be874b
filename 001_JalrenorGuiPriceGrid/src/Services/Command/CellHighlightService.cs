/*
 * Toggles LivePrice.IsHighlighted on price-grid cells at three scopes: only the selected cells,
 * every live-price cell of any tenor row that holds a selected live-price cell, or every cell of
 * each curve column that holds a selected cell. Each public highlight and clear pair routes to one
 * private updater with true or false. The cell and column scopes find selection through
 * GetSelectedCells, which reads only PriceCurve entries. The row scope instead filters cells by
 * ColumnType.LivePrice and does not look at curve type.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Command;

/// <summary>
/// Sets or clears LivePrice.IsHighlighted on price cells. Selection is read only from curves whose
/// DefinitionType is PriceCurve.
/// </summary>
internal class CellHighlightService : ICellHighlightService
{
    public void HighlightSelectedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        UpdatePriceCells(priceCurveLookup, true);
    }

    public void ClearHighlightedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        UpdatePriceCells(priceCurveLookup, false);
    }

    public void HighlightSelectedTenorRowPriceCells(IList<TenorPriceRowViewModel> tenorPriceRows)
    {
        UpdateTenorPriceRows(tenorPriceRows, true);
    }

    public void ClearHighlightedTenorRowPriceCells(IList<TenorPriceRowViewModel> tenorPriceRows)
    {
        UpdateTenorPriceRows(tenorPriceRows, false);
    }

    public void HighlightSelectedCurveColumnPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        UpdatePriceCurveColumns(priceCurveLookup, true);
    }

    public void ClearHighlightedCurveColumnPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        UpdatePriceCurveColumns(priceCurveLookup, false);
    }

    public void ClearAllHighlightedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        // Clears every highlighted PriceCurve cell, selected or not, so a highlight left
        // after its selection moved is removed too.
        priceCurveLookup
            .Where(kvp => kvp.Key.DefinitionType == PriceCurveDefinitionType.PriceCurve)
            .SelectMany(l => l.Value)
            .Where(pc => pc.LivePrice.IsHighlighted)
            .ToList()
            .ForEach(pc => pc.LivePrice.IsHighlighted = false);
    }

    /// <summary>
    /// True as soon as one selected cell is found among PriceCurve entries; an empty dictionary or
    /// one holding only non-PriceCurve curves gives false.
    /// </summary>
    public bool CanHighlightPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        return priceCurveLookup
            .Where(kvp => kvp.Key.DefinitionType == PriceCurveDefinitionType.PriceCurve)
            .SelectMany(l => l.Value)
            .Any(pc => pc.IsSelected);
    }

    /// <summary>
    /// Only the selected cells change, so unselected cells keep whatever flag they already had.
    /// </summary>
    private static void UpdatePriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, bool isHighlighted)
    {
        GetSelectedCells(priceCurveLookup)
            .ForEach(pc => pc.LivePrice.IsHighlighted = isHighlighted);
    }

    private static void UpdateTenorPriceRows(IList<TenorPriceRowViewModel> tenorPriceRows, bool isHighlighted)
    {
        foreach (TenorPriceRowViewModel row in tenorPriceRows)
        {
            // Only LivePrice-column cells count, both for deciding whether the row is selected and
            // for what gets changed, so a selected cell in another column type leaves the row
            // alone.
            List<PriceCellViewModel> priceCells = row.PriceCells.Where(pc => pc.PriceCellInfo().CellType == ColumnType.LivePrice)
                .ToList();

            if (!priceCells.Exists(pc => pc.IsSelected))
            {
                continue;
            }

            // Every live-price cell in the row is set, whether selected or not.
            foreach (PriceCellViewModel cell in priceCells)
            {
                cell.LivePrice.IsHighlighted = isHighlighted;
            }
        }
    }

    private static void UpdatePriceCurveColumns(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, bool isHighlighted)
    {
        // Maps each selected cell back to its curve through PriceCellInfo().Id; Distinct makes a
        // curve with, say, three selected cells be updated once instead of three times.
        IEnumerable<LinkedCurve> selectedCurves = GetSelectedCells(priceCurveLookup)
            .Select(pc => pc.PriceCellInfo().Id)
            .Distinct();

        foreach (LinkedCurve curve in selectedCurves)
        {
            // The Id is used as a dictionary key, so an Id that is not a key throws
            // KeyNotFoundException; the whole column is set, unselected cells included.
            priceCurveLookup[curve]
                .ForEach(pc => pc.LivePrice.IsHighlighted = isHighlighted);
        }
    }

    /// <summary>
    /// An empty dictionary yields an empty list, and the updaters then change nothing.
    /// </summary>
    private static List<PriceCellViewModel> GetSelectedCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        return priceCurveLookup
            .Where(kvp => kvp.Key.DefinitionType == PriceCurveDefinitionType.PriceCurve)
            .SelectMany(l => l.Value)
            .Where(pc => pc.IsSelected)
            .ToList();
    }
}
