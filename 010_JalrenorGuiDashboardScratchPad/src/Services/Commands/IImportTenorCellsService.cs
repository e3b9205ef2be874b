/*
 * Contract that converts a list of tenors placed at an anchor CellPoint on a worksheet into a
 * WorksheetTenorsUpdate.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IImportTenorCellsService
{
    WorksheetTenorsUpdate GetTenorsUpdate(
        int worksheetId,
        CellPoint anchor,
        IList<ITenor> tenors);
}
