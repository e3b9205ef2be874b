namespace Jalrenor.Gui.PriceGrid.Services.Command;

using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="ICellHighlightCommandService" />.
/// </summary>
internal interface ICellHighlightCommandService
{
    /// <summary>
    /// The HighlightSelectedPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="page">The page<see cref="int"/>.</param>
    void HighlightSelectedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, int page);

    /// <summary>
    /// The HighlightSelectedTenorRowPriceCells.
    /// </summary>
    /// <param name="tenorPriceRows">The tenorPriceRows<see cref="IList{TenorPriceRowViewModel}"/>.</param>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="page">The page<see cref="int"/>.</param>
    void HighlightSelectedTenorRowPriceCells(IList<TenorPriceRowViewModel> tenorPriceRows, Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, int page);

    /// <summary>
    /// The HighlightSelectedCurveColumnPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="page">The page<see cref="int"/>.</param>
    void HighlightSelectedCurveColumnPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, int page);

    /// <summary>
    /// The ClearHighlightedPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="page">The page<see cref="int"/>.</param>
    void ClearHighlightedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, int page);

    /// <summary>
    /// The ClearHighlightedTenorRowPriceCells.
    /// </summary>
    /// <param name="tenorPriceRows">The tenorPriceRows<see cref="IList{TenorPriceRowViewModel}"/>.</param>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="page">The page<see cref="int"/>.</param>
    void ClearHighlightedTenorRowPriceCells(IList<TenorPriceRowViewModel> tenorPriceRows, Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, int page);

    /// <summary>
    /// The ClearHighlightedCurveColumnPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="page">The page<see cref="int"/>.</param>
    void ClearHighlightedCurveColumnPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, int page);

    /// <summary>
    /// The ClearAllHighlightedPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="page">The page<see cref="int"/>.</param>
    void ClearAllHighlightedPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, int page);

    /// <summary>
    /// The CanHighlightPriceCells.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    bool CanHighlightPriceCells(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);
}
