/*
 * Appends new rows to a price grid, continuing on from its last monthly row. It asks the tenor
 * tree generator for the tenor sequence that follows that row and builds one row per returned
 * envelope. Each new row is linked to an annual or quarterly parent, taken from the new sequence
 * when it has one and otherwise from the last matching row already in the grid. Every new row
 * copies the cell layout of that last monthly row, and the cell provider creates each cell as live
 * or manual to match its source cell.
 */
using System.Collections.Generic;
using System.Linq;

using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <summary>
///   PriceGridExtensionService
/// </summary>
internal class PriceGridExtensionService : IPriceGridExtensionService
{
    private readonly IPriceCellProvider      _priceCellProvider;
    private readonly ITenorTreeGenerator     _tenorTreeGenerator;

    public PriceGridExtensionService(ITenorTreeGenerator tenorTreeGenerator, IPriceCellProvider priceCellProvider)
    {
        _tenorTreeGenerator = tenorTreeGenerator;
        _priceCellProvider  = priceCellProvider;
    }

    /// <inheritdoc />
    public List<TenorPriceRowViewModel> ExtendPriceGrid(IList<TenorPriceRowViewModel> grid)
    {
        var tenorPriceRows  = new List<TenorPriceRowViewModel>();
        // Rows are matched on Tenor.TenorType, but the check below tests RowTenor, so both must
        // agree for the grid to be extended.
        var lastMonthRow    = grid.LastOrDefault(row => row.Tenor.TenorType == RowTenorType.Monthly);

        // An empty grid, a grid without a monthly row, or a RowTenor that is not a MonthlyTenor
        // gives an empty list rather than an error.
        if (lastMonthRow?.RowTenor is not MonthlyTenor lastMonthTenor)
        {
            return new List<TenorPriceRowViewModel>();
        }

        var extended        = _tenorTreeGenerator.GetNextMonthTenorSequence(lastMonthTenor);
        // Both parents are resolved once, so every monthly row built here shares one quarterly
        // parent and every quarterly row shares one annual parent.
        var annualParent    = GetAnnualParentEnvelope(extended, grid);
        var quarterlyParent = GetQuarterlyParentEnvelope(extended, grid);

        extended.ForEach(envelope =>
        {
            var tenorPriceRow   = GetNewTenorPriceRowViewModel(envelope, annualParent, quarterlyParent);

            // Each new row gets one cell per cell of the last monthly row, in the same order. For
            // example, a source row with 4 cells gives each new row 4 cells carrying the same Ids.
            foreach (var parent in lastMonthRow.PriceCells)
            {
                var priceCell = CreatePriceCell(envelope, parent);

                tenorPriceRow.PriceCells.Add(priceCell);
            }

            tenorPriceRows.Add(tenorPriceRow);
        });

        return tenorPriceRows;
    }

    private static TenorEnvelope? GetAnnualParentEnvelope(IEnumerable<TenorEnvelope> extended, IEnumerable<TenorPriceRowViewModel> grid)
    {
        // A parent inside the new sequence wins over one in the grid. Only without an Annual
        // envelope is the last annual grid row wrapped in a fresh envelope, and with neither the
        // result is null.
        var annualEnvelope = extended.FirstOrDefault(e => e.TenorType == RowTenorType.Annual);

        if (annualEnvelope is not null)
        {
            return annualEnvelope;
        }

        var annualParent = grid.LastOrDefault(row => row.RowTenorType == RowTenorType.Annual && row.RowTenor is AnnualTenor);

        return annualParent is null ? null : new TenorEnvelope((AnnualTenor)annualParent.RowTenor);
    }

    private static TenorEnvelope? GetQuarterlyParentEnvelope(IEnumerable<TenorEnvelope> extended, IEnumerable<TenorPriceRowViewModel> grid)
    {
        var quarterlyEnvelope = extended.FirstOrDefault(e => e.TenorType == RowTenorType.Quarterly);

        if (quarterlyEnvelope is not null)
        {
            return quarterlyEnvelope;
        }

        var quarterlyParent = grid.LastOrDefault(row => row.RowTenorType == RowTenorType.Quarterly && row.RowTenor is QuarterlyTenor);

        return quarterlyParent is null ? null : new TenorEnvelope((QuarterlyTenor)quarterlyParent.RowTenor);
    }

    private static TenorPriceRowViewModel GetNewTenorPriceRowViewModel(TenorEnvelope envelope, TenorEnvelope? annualEnvelope, TenorEnvelope? quarterlyEnvelope)
    {
        // Monthly rows always take the quarterly parent, even when it is null. Quarterly rows take
        // the annual parent only if one was found, and every other tenor type gets no parent.
        return envelope.TenorType switch
        {
            RowTenorType.Monthly   => new TenorPriceRowViewModel(envelope, quarterlyEnvelope),
            RowTenorType.Quarterly => annualEnvelope is null ? new TenorPriceRowViewModel(envelope) : new TenorPriceRowViewModel(envelope, annualEnvelope),
            var _                  => new TenorPriceRowViewModel(envelope)
        };
    }

    private PriceCellViewModel CreatePriceCell(TenorEnvelope tenorEnvelope, PriceCellViewModel parent)
    {
        // A source cell with a manual override gives a manual cell at the override's precision.
        // Otherwise it gives a live cell at the live price's precision, and both are keyed by the
        // source cell's Id.
        return parent.ManualOverride is null
                   ? _priceCellProvider.CreatePriceCell(tenorEnvelope, parent.PriceCellInfo().Id, parent.LivePrice.Precision)
                   : _priceCellProvider.CreateManualPriceCell(tenorEnvelope, parent.PriceCellInfo().Id, parent.ManualOverride.Precision);
    }
}
