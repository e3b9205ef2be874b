// Stand-in for the DevExpress spreadsheet command layer: the document model behind the control, reduced to its active sheet.
using DevExpress.Spreadsheet;

namespace DevExpress.XtraSpreadsheet.Model;

public class DocumentModel
{
    internal DocumentModel(Worksheet activeSheet) => ActiveSheet = new ModelWorksheet(activeSheet);

    public ModelWorksheet ActiveSheet { get; }
}
