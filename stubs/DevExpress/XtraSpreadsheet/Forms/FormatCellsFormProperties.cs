// Stand-in for the DevExpress spreadsheet command layer: what the Format Cells dialog edits.
using DevExpress.XtraSpreadsheet.Model;

namespace DevExpress.XtraSpreadsheet.Forms;

public class FormatCellsFormProperties
{
    public FormatCellsFormProperties(MergedCellFormat mergedCellFormat, DocumentModel documentModel)
    {
        MergedCellFormat = mergedCellFormat;
        DocumentModel = documentModel;
    }

    public MergedCellFormat MergedCellFormat { get; }

    public DocumentModel DocumentModel { get; }
}
