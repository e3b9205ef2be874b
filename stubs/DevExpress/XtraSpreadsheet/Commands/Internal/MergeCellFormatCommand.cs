// Stand-in for the DevExpress spreadsheet command layer: gives a new, empty MergedCellFormat (nothing is read from the cells) and a DocumentModel of the active worksheet.
using DevExpress.XtraSpreadsheet.Model;

namespace DevExpress.XtraSpreadsheet.Commands.Internal;

public class MergeCellFormatCommand : SpreadsheetCommand
{
    public MergeCellFormatCommand(ISpreadsheetControl control) : base(control)
    {
    }

    private DocumentModel? DocumentModel { get; set; }

    private MergedCellFormat? MergedCellFormat { get; set; }

    protected override void ExecuteCore()
    {
        DocumentModel = new DocumentModel(ActiveWorksheet);
        MergedCellFormat = new MergedCellFormat();
    }
}
