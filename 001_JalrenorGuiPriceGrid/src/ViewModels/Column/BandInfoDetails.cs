/*
 * Holds the page number, linked curve and owning price grid that a band or column belongs to, all
 * fixed at construction, plus a price-cell list that is attached afterwards.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.ViewModels.Column
{
    public class BandInfoDetails
    {
        private List<PriceCellViewModel> _priceCells;

        public BandInfoDetails(int pageNumber, 
            LinkedCurve linkedCurve,
            PriceGridViewModel priceGrid)
        {
            PageNumber = pageNumber;
            LinkedCurve = linkedCurve;
            PriceGrid = priceGrid;
        }

        public int PageNumber { get; }

        public LinkedCurve LinkedCurve { get; }

        /// <summary>
        /// Stores the list reference as given, so PriceCells returns null until this runs.
        /// </summary>
        public void SetPriceCells(List<PriceCellViewModel> values)
            => _priceCells = values;

        public List<PriceCellViewModel> PriceCells() => _priceCells;

        public PriceGridViewModel PriceGrid { get; }
    }
}
