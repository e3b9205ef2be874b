namespace Jalrenor.Gui.PriceGrid.Services.Command;

using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="ICellHighlightService" />.
/// </summary>
internal interface ICellHighlightService
{
    /// <summary>
    /// The HighlightSelectedPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    void HighlightSelectedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);

    /// <summary>
    /// The HighlightSelectedTenorRowPriceCells.
    /// </summary>
    /// <param name="tenorPriceRows">The tenorPriceRows<see cref="IList{TenorPriceRowViewModel}"/>.</param>
    void HighlightSelectedTenorRowPriceCells(IList<TenorPriceRowViewModel> tenorPriceRows);

    /// <summary>
    /// The HighlightSelectedCurveColumnPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    void HighlightSelectedCurveColumnPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);

    /// <summary>
    /// The ClearHighlightedPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    void ClearHighlightedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);

    /// <summary>
    /// The ClearHighlightedTenorRowPriceCells.
    /// </summary>
    /// <param name="tenorPriceRows">The tenorPriceRows<see cref="IList{TenorPriceRowViewModel}"/>.</param>
    void ClearHighlightedTenorRowPriceCells(IList<TenorPriceRowViewModel> tenorPriceRows);

    /// <summary>
    /// The ClearHighlightedCurveColumnPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    void ClearHighlightedCurveColumnPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);

    /// <summary>
    /// The ClearAllHighlightedPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    void ClearAllHighlightedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);

    /// <summary>
    /// The CanHighlightPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    bool CanHighlightPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);
}
