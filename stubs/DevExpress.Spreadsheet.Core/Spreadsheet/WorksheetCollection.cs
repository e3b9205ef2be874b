// Stand-in for the DevExpress spreadsheet document model: the worksheets of a workbook and the active one.
using System.Collections;

namespace DevExpress.Spreadsheet;

public class WorksheetCollection : IEnumerable<Worksheet>
{
    private readonly List<Worksheet> _worksheets = new();

    public Worksheet ActiveWorksheet => _worksheets[0];

    internal void Add(Worksheet worksheet) => _worksheets.Add(worksheet);

    public IEnumerator<Worksheet> GetEnumerator() => _worksheets.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
