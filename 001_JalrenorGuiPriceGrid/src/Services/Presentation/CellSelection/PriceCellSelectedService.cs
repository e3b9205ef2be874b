/*
 * Rebuilds the price grid's selection state from a list of selected grid points. UpdatePriceCells
 * first clears all existing selection, then handles non-tenor points by column type, then marks
 * tenor header cells. Live-price, manual-override and margin cells are each marked and cleared by
 * their own injected service. Margin points only reach their service when every non-tenor point
 * shares one price cell index. A point whose row or cell index is past the end of the grid ends
 * processing of the rest of its group.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection;

namespace Jalrenor.Gui.PriceGrid.Services.Presentation.CellSelection
{
    internal class PriceCellSelectedService : IPriceCellSelectedService
    {
        /// <summary>
        /// Each service marks and clears one kind of cell: live price, tenor premium margin, or
        /// manual override.
        /// </summary>
        private readonly ILivePriceCellSelectedService _livePriceCellSelectedService;
        private readonly ITenorPremiumCellSelectedService _tenorPremiumCellSelectedService;
        private readonly IManualOverrideCellSelectedService _manualOverrideCellSelectedService;

        public PriceCellSelectedService(
            ILivePriceCellSelectedService livePriceCellSelectedService,
            ITenorPremiumCellSelectedService tenorPremiumCellSelectedService,
            IManualOverrideCellSelectedService manualOverrideCellSelectedService)
        {
            _livePriceCellSelectedService = livePriceCellSelectedService;
            _tenorPremiumCellSelectedService = tenorPremiumCellSelectedService;
            _manualOverrideCellSelectedService = manualOverrideCellSelectedService;
        }

        public void UpdatePriceCells(IList<TenorPriceRowViewModel> priceGrid, IList<GridCellPoint> cellPoints)
        {
            // Clearing first makes the new point list replace the previous selection rather than
            // add to it.
            ClearSelectedPriceCells(priceGrid);
            // Tenor points are split off because they address the row's tenor header, not a cell
            // in PriceCells, so they take a different lookup.
            var nonTenorCells = cellPoints.Where(cp => cp.ColumnType != ColumnType.Tenor).ToList();
            UpdateNonTenorCells(priceGrid, nonTenorCells);
            var tenorCells = cellPoints.Where(cp => cp.ColumnType == ColumnType.Tenor).ToList();
            UpdateTenorCells(priceGrid, tenorCells);
        }

        private void UpdateNonTenorCells(IList<TenorPriceRowViewModel> priceGrid, IList<GridCellPoint> cellPoints)
        {
            foreach (var cell in cellPoints)
            {
                if (!GetPriceCell(priceGrid, cell, out var priceCell, out var tenorIdentifier))
                {
                    // This is a return, not a continue, so one out-of-range point stops all later
                    // points in the list from being handled.
                    return;
                }

                switch (cell.ColumnType)
                {
                    case ColumnType.LivePrice:
                        _livePriceCellSelectedService.UpdateCellSelection(priceCell, priceGrid, tenorIdentifier, cell.PriceCellIndex);
                        break;

                    case ColumnType.ManualPrice:
                        _manualOverrideCellSelectedService.UpdateCellSelection(priceCell);
                        break;

                    case ColumnType.Margin:
                        // The count runs over every non-tenor point, not only margin points. For
                        // example, a margin at index 2 plus a live price at index 3 gives a count
                        // of 2, so the margin cell is not marked at all.
                        if (cellPoints.Select(cp => cp.PriceCellIndex).Distinct().Count() == 1)
                        {
                            _tenorPremiumCellSelectedService.UpdateCellSelection(priceCell, priceGrid, tenorIdentifier, cell.PriceCellIndex);
                        }

                        break;

                    default:
                        // Any column type not named in this switch throws. ChatPrice and
                        // ChangeOnClose are matched by the cases below, even though they come
                        // after default.
                        throw new System.InvalidOperationException("Unknown Column Type");
                    // ChatPrice and ChangeOnClose cells take no extra marking.
                    case ColumnType.ChatPrice:
                    case ColumnType.ChangeOnClose:
                        break;
                }
               
            }
        }

        /// <summary>
        /// A tenor point only needs a valid row, because it sets IsSelected on that row's Tenor. No
        /// price cell index is checked.
        /// </summary>
        private static void UpdateTenorCells(IList<TenorPriceRowViewModel> priceGrid, IList<GridCellPoint> cellPoints)
        {
            foreach (var cell in cellPoints)
            {
                if (!GetTenorCell(priceGrid, cell, out var priceCell))
                {
                    return;
                }

                priceCell.IsSelected = true;
            }
        }

        private static bool GetPriceCell(IList<TenorPriceRowViewModel> priceGrid, GridCellPoint point, out PriceCellViewModel priceCell, out string tenorIdentifier)
        {
            priceCell = null;
            tenorIdentifier = null;

            if (point.RowIndex >= priceGrid.Count)
            {
                return false;
            }

            var row = priceGrid[point.RowIndex];

            // The identifier is set before the cell index check, so it is already filled in even
            // when the method goes on to return false.
            tenorIdentifier = row.Tenor.TenorIdentifier;

            if (point.PriceCellIndex >= row.PriceCells.Count)
            {
                return false;
            }

            priceCell = row.PriceCells[point.PriceCellIndex];

            return true;
        }

        private static bool GetTenorCell(IList<TenorPriceRowViewModel> priceGrid, GridCellPoint point, out TenorViewModel tenor)
        {
            tenor = null;

            if (point.RowIndex >= priceGrid.Count)
            {
                return false;
            }

            var row = priceGrid[point.RowIndex];

            tenor = row.Tenor;

            return true;
        }

        /// <summary>
        /// Each cell is cleared only for the parts it actually has. A cell with a null LivePrice,
        /// ManualOverride or TenorPremium skips that service.
        /// </summary>
        private void ClearSelectedPriceCells(IEnumerable<TenorPriceRowViewModel> priceGrid)
        {
            foreach (var tenorRow in priceGrid)
            {
                tenorRow.Tenor.IsSelected = false;
                foreach (var priceCell in tenorRow.PriceCells)
                {
                    if (priceCell.LivePrice != null)
                    {
                        _livePriceCellSelectedService.ClearCellSelection(priceCell);
                    }

                    if (priceCell.ManualOverride != null)
                    {
                        _manualOverrideCellSelectedService.ClearCellSelection(priceCell);
                    }

                    if (priceCell.TenorPremium != null)
                    {
                        _tenorPremiumCellSelectedService.ClearCellSelection(priceCell);
                    }
                }
            }
        }
    }
}
