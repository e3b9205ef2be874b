// Stand-in for the DevExpress spreadsheet document model: a workbook whose cells and xlsx save/load
// are handed on to ClosedXML. Worksheet ids are kept in a document property so they survive a save
// and load.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet;

public class Workbook : IWorkbook
{
    private const string WorksheetIdsProperty = "WorksheetIds";

    private XLWorkbook _book = new();

    public Workbook()
    {
        Worksheets = new WorksheetCollection();
        Worksheets.Add(new Worksheet(_book.AddWorksheet("Sheet1"), 1));
    }

    public WorksheetCollection Worksheets { get; private set; }

    public void BeginUpdate()
    {
    }

    public void EndUpdate()
    {
    }

    public void SaveDocument(Stream stream, DocumentFormat format)
    {
        string ids = string.Join(",", Worksheets.OrderBy(w => w.Sheet.Position).Select(w => w.Id));
        if (_book.CustomProperties.Any(p => p.Name == WorksheetIdsProperty))
            _book.CustomProperties.Delete(WorksheetIdsProperty);
        _book.CustomProperties.Add(WorksheetIdsProperty, ids);
        _book.SaveAs(stream);
    }

    /// <summary>Replaces the whole document with the xlsx file at the path; bindings are not kept.</summary>
    public void LoadDocument(string path)
    {
        foreach (Worksheet worksheet in Worksheets)
            worksheet.DataBindings.Clear();

        _book = new XLWorkbook(path);
        var property = _book.CustomProperties.FirstOrDefault(p => p.Name == WorksheetIdsProperty);
        int[] ids = property?.GetValue<string>().Split(',').Select(int.Parse).ToArray() ?? [];

        var sheets = _book.Worksheets.OrderBy(s => s.Position).ToList();
        Worksheets = new WorksheetCollection();
        for (int i = 0; i < sheets.Count; i++)
            Worksheets.Add(new Worksheet(sheets[i], i < ids.Length ? ids[i] : i + 1));
    }
}
