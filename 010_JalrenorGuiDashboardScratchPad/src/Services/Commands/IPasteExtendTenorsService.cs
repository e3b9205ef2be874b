/*
 * Contract that builds a WorksheetTenorsUpdate for one worksheet from a copied CellRange and a
 * target CellRange.
 */
using DevExpress.Spreadsheet;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IPasteExtendTenorsService
{
    WorksheetTenorsUpdate GetTenorsUpdate(
        int worksheetId,
        CellRange copyArea,
        CellRange targetArea);
}
