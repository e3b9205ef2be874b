/*
 * Turns a change to one worksheet's price cell ranges into a single update action for its data
 * bindings. Existing bindings whose top-left cell is one of the ranges to remove are collected for
 * deletion. Each range to add becomes a BindingList of its cells' price values, keyed by its
 * starting cell point. The action is always Update, and it carries both the additions and the
 * deletions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Spreadsheet;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class WorksheetBindingUpdateService : IWorksheetBindingUpdateService
{
    public WorksheetDataBindingsUpdate GetWorksheetBindingUpdate(int worksheetId,
        PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate,
        IEnumerable<WorksheetDataBinding> worksheetDataBindings)
    {
        var dataBindingsToDelete = worksheetDataBindings.Where(
                db => DataBindingMatchesCellPoint(db, priceCellRangeBindingsUpdate.CellRangesToRemove))
            .ToList();

        var updatedBindings = new Dictionary<CellPoint, BindingList<PriceValue>>();
        foreach (var (cellPoint, pricesInCellRange)
                 in priceCellRangeBindingsUpdate.CellRangesToAdd)
        {
            // Only each cell's Value goes into the binding list, in the order of the range's price
            // cells.
            var bindingList = pricesInCellRange.Select(pc => pc.Value).ToList();
            updatedBindings.Add(cellPoint, new BindingList<PriceValue>(bindingList));
        }

        return new WorksheetDataBindingsUpdate(WorksheetDataBindingsUpdateAction.Update, worksheetId,
            updatedBindings, dataBindingsToDelete);
    }

    /// <summary>
    /// Only the binding's top-left corner is compared, so a binding matches a listed point whatever
    /// its size. The check relies on CellPoint equality.
    /// </summary>
    private static bool DataBindingMatchesCellPoint(WorksheetDataBinding binding,
        IEnumerable<CellPoint> cellPoints)
    {
        var candidatePoint = new CellPoint(
            binding.Range.LeftColumnIndex,
            binding.Range.TopRowIndex
        );

        return cellPoints.Contains(candidatePoint);
    }
}
