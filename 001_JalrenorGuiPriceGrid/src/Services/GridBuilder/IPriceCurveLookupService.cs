/*
 * Builds a dictionary from linked curve to the list of price cell view models for it, taken from a
 * list of tenor price rows.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IPriceCurveLookupService
{
    Dictionary<LinkedCurve, List<PriceCellViewModel>> CreateLookup(IList<TenorPriceRowViewModel> priceGrid);
}
