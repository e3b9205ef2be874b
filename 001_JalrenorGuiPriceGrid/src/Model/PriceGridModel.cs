/*
 * Holds a page number and, per linked curve, that curve's price cell view models.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Model;

public class PriceGridModel
{
    public int PageNumber { get; set; }
    public Dictionary<LinkedCurve, List<PriceCellViewModel>> PriceCurveLookup { get; set; }
}
