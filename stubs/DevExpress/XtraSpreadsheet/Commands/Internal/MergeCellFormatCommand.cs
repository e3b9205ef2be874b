// Stand-in for the DevExpress spreadsheet command layer: reads the format of the active cell into MergedCellFormat, with the DocumentModel it belongs to.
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
