// Stand-in for the DevExpress spreadsheet command layer: makes the command for a command id (the control's menus and keys go through it).
using DevExpress.XtraSpreadsheet.Commands;

namespace DevExpress.XtraSpreadsheet.Services;

public interface ISpreadsheetCommandFactoryService
{
    SpreadsheetCommand CreateCommand(SpreadsheetCommandId id);
}
