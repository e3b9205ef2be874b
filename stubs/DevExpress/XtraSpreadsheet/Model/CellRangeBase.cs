// Stand-in for the DevExpress spreadsheet command layer: the model range a modification check is made on
// (the stand-in's check reads nothing of it, so it carries no range).
namespace DevExpress.XtraSpreadsheet.Model;

public class CellRangeBase
{
    internal CellRangeBase()
    {
    }
}
