// Stand-in for the DevExpress spreadsheet command layer: the model range a modification check is made on.
using DevExpress.Spreadsheet;

namespace DevExpress.XtraSpreadsheet.Model;

public class CellRangeBase
{
    internal CellRangeBase(CellRange range) => Range = range;

    public CellRange Range { get; }
}
