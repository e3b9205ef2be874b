/*
 * Builds the spreadsheet's commands by id. Copy, paste, row and column insert or remove, and
 * clear-contents ids get custom commands. The six Format Cells ids all get one custom format
 * command with a page index. Every other id goes to the wrapped factory. Each custom command
 * receives whatever Control holds when it is created, so Control should be assigned before
 * commands are requested.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.ScratchPad.CustomCommands;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.XtraSpreadsheet.Services;
using DevExpress.Xpf.Spreadsheet;
using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

[ExcludeFromCodeCoverage]

// The custom version of the standard command factory service
// (can be used to provide custom commands)
internal class CustomCommandFactoryService : SpreadsheetCommandFactoryServiceWrapper
{
    /// <summary>
    /// Handed to every custom command this factory creates; the wrapped factory's commands do not
    /// use it.
    /// </summary>
    public SpreadsheetControl Control { get; set; }

    public CustomCommandFactoryService(ISpreadsheetCommandFactoryService service)
        : base(service)
    {

    }

    public override SpreadsheetCommand CreateCommand(SpreadsheetCommandId id)
    {
        switch (id)
        {
            case SpreadsheetCommandId.CopySelection:
                return new CustomCopySelectionCommand(Control);
            case SpreadsheetCommandId.PasteSelection:
                return new CustomPasteSelectionCommand(Control);
            case SpreadsheetCommandId.InsertSheetColumnsContextMenuItem:
                return new CustomInsertColumnsCommand(Control);
            case SpreadsheetCommandId.RemoveSheetColumnsContextMenuItem:
                return new CustomRemoveColumnsCommand(Control);
            case SpreadsheetCommandId.InsertSheetRowsContextMenuItem:
                return new CustomInsertRowsCommand(Control);
            case SpreadsheetCommandId.RemoveSheetRowsContextMenuItem:
                return new CustomRemoveRowsCommand(Control);
            case SpreadsheetCommandId.FormatClearContentsContextMenuItem:
                return new CustomClearContentsCommand(Control);
        }

        // When Utilities.NotIn says the id is not one of the six Format Cells ids listed, creation
        // goes to the wrapped service unchanged.
        if (Utilities.NotIn(id, SpreadsheetCommandId.FormatCellsAlignment,
            SpreadsheetCommandId.FormatCellsFont, SpreadsheetCommandId.FormatCellsNumber,
            SpreadsheetCommandId.FormatCellsProtection, SpreadsheetCommandId.FormatCellsFill,
            SpreadsheetCommandId.FormatCellsContextMenuItem))
        {
            return base.CreateCommand(id);
        }

        // Picks the page the format command opens with, e.g. FormatCellsFill gives 3;
        // FormatCellsContextMenuItem has no arm of its own and gets 0, the same as
        // FormatCellsNumber.
        int commandId = id switch
        {
            SpreadsheetCommandId.FormatCellsNumber => 0,
            SpreadsheetCommandId.FormatCellsAlignment => 1,
            SpreadsheetCommandId.FormatCellsFont => 2,
            SpreadsheetCommandId.FormatCellsFill => 3,
            SpreadsheetCommandId.FormatCellsProtection => 4,
            _ => 0
        };

        return new CustomFormatCellsCommand(Control) { CommandId = commandId };
    }
}
