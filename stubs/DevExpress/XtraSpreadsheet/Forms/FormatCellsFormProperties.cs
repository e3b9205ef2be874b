// Stand-in for the DevExpress spreadsheet command layer: what the Format Cells dialog edits.
using DevExpress.XtraSpreadsheet.Model;

namespace DevExpress.XtraSpreadsheet.Forms;

public class FormatCellsFormProperties
{
    public FormatCellsFormProperties(MergedCellFormat mergedCellFormat, DocumentModel documentModel)
    {
        MergedCellFormat = mergedCellFormat;
    }

    public MergedCellFormat MergedCellFormat { get; }
}
