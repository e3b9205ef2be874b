// Stand-in for the DevExpress spreadsheet document model: the workbook a spreadsheet control shows.
namespace DevExpress.Spreadsheet;

public interface IWorkbook
{
    WorksheetCollection Worksheets { get; }

    void BeginUpdate();

    void EndUpdate();

    void SaveDocument(Stream stream, DocumentFormat format);

    void LoadDocument(string path);
}
