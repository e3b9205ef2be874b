/*
 * Groups every price cell in the grid by its cell info Id, giving one list per key. Rows and cells
 * are walked in order, so each list follows the grid's row order. An empty grid yields an empty
 * dictionary.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using System.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <inheritdoc cref="IPriceCurveLookupService" />
internal class PriceCurveLookupService : IPriceCurveLookupService {
    public Dictionary<LinkedCurve, List<PriceCellViewModel>> CreateLookup(IList<TenorPriceRowViewModel> priceGrid) {
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCellLookup = new();

        foreach (ObservableCollection<PriceCellViewModel> pc in priceGrid.Select(tr => tr.PriceCells)) {
            foreach (PriceCellViewModel priceCell in pc) {
                // The first cell seen for an Id creates its list, and later cells with the same Id
                // are appended to it.
                if (!priceCellLookup.TryGetValue(priceCell.PriceCellInfo().Id, out List<PriceCellViewModel>? priceCells)) {
                    priceCells = new List<PriceCellViewModel>();
                    priceCellLookup.Add(priceCell.PriceCellInfo().Id, priceCells);
                }
                priceCells.Add(priceCell);
            }
        }

        return priceCellLookup;
    }
}
