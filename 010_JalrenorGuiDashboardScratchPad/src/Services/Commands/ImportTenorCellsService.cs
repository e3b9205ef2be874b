/*
 * Turns the given tenors into their start dates and binds them, in order, to one column range that
 * starts at the anchor and runs down one row per tenor, returned as the worksheet's tenor update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Jalrenor.Gui.Markets.Common.Models;

using Jalrenor.Gui.Dashboard.ScratchPad.Common;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

internal class ImportTenorCellsService : IImportTenorCellsService
{
    public WorksheetTenorsUpdate GetTenorsUpdate(int worksheetId, CellPoint anchor, IList<DataContracts.ITenor> tenors)
    {
        var tenorStartList = tenors.Select(t => t.StartDate()).ToList();

        // The range is inclusive: three tenors anchored at row 5 give rows 5 to 7.
        var bottomRowIndex = anchor.RowIndex + tenorStartList.Count - 1;
        var columnCellRange = new ColumnCellRange(anchor.ColumnIndex, anchor.RowIndex, bottomRowIndex);

        var tenorBindings = new SortedList<ColumnCellRange, IList<DateTime>>
        {
            { columnCellRange, tenorStartList }
        };

        return new WorksheetTenorsUpdate(worksheetId, tenorBindings);
    }
}
