/*
 * Contract that builds the WorksheetClearCellsUpdate for a worksheet from the cell ranges to add,
 * keyed by CellPoint, and a target top and bottom row.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IWorksheetClearCellsUpdateService
{
    WorksheetClearCellsUpdate GetWorksheetClearCellsUpdate(
        int worksheetId,
        int targetTopRowIndex,
        int targetBottomRowIndex,
        Dictionary<CellPoint, IList<TenorPriceCell>> cellRangesToAdd);
}
