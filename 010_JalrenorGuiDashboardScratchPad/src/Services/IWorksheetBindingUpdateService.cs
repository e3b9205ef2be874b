/*
 * Contract that turns a PriceCellRangeBindingsUpdate and a worksheet's existing data bindings into
 * a WorksheetDataBindingsUpdate for that worksheet.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IWorksheetBindingUpdateService
{
    WorksheetDataBindingsUpdate GetWorksheetBindingUpdate(
        int worksheetId,
        PriceCellRangeBindingsUpdate priceCellRangeBindingsUpdate,
        IEnumerable<WorksheetDataBinding> worksheetDataBindings);
}
