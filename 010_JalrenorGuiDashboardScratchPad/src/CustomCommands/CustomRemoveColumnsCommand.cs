/*
 * Extends the remove-columns context menu command on a SpreadsheetControlEx by placing the
 * built-in removal between two notifications. PreRemoveColumnsCommand gets the sheet id, the
 * selected column span and the data bindings before removal. PostRemoveColumnsCommand gets the
 * sheet id and span afterwards. Either command may be null and is then skipped, while the removal
 * still runs.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands.Internal;
using DevExpress.XtraSpreadsheet.Localization;
using DevExpress.XtraSpreadsheet.Model;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Controls;

namespace Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;

[ExcludeFromCodeCoverage]
public class CustomRemoveColumnsCommand : RemoveSheetColumnsContextMenuItemCommand
{
    public CustomRemoveColumnsCommand(ISpreadsheetControl control) : base(control)
    {}

    /// <summary>
    /// Lets the removal go ahead despite the base check's data-validation-range error; any other
    /// error, or none, is returned unchanged.
    /// </summary>
    protected override IModelErrorInfo CanModify(CellRangeBase range, NotificationChecks checks)
    {
        // Ignore this error, because it is based on Changing the range of a DataValidation. It does not get changed in our use case
        var error = base.CanModify(range, checks);
        if (error != null && error.ErrorType == XtraSpreadsheetModelErrorTextId.ModelError_Changing_RangeOfDataValidation)
        {
            return null;
        }

        return error;
    }

    protected override void ExecuteCore()
    {
        if (Control is not SpreadsheetControlEx scratchPad)
        {
            return;
        }

        // Captured before base.ExecuteCore changes the sheet.
        var dataBindings = scratchPad.ActiveWorksheet.DataBindings?.ToList();
        var preArgs = new PreRemoveColumnsArgs(scratchPad.ActiveWorksheet.Id, scratchPad.Selection.LeftColumnIndex,
            scratchPad.Selection.RightColumnIndex, dataBindings);

        scratchPad.PreRemoveColumnsCommand?.Execute(preArgs);

        base.ExecuteCore();

        var postArgs = new PostRemoveColumnsArgs(scratchPad.ActiveWorksheet.Id, scratchPad.Selection.LeftColumnIndex,
         scratchPad.Selection.RightColumnIndex);
        
        scratchPad.PostRemoveColumnsCommand?.Execute(postArgs);
    }
}
