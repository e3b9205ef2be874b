// Stand-in for the DevExpress WPF spreadsheet: data of the BeforeFillRange event; Cancel stops the control's own fill.
using DevExpress.Spreadsheet;

namespace DevExpress.Xpf.Spreadsheet;

public class BeforeFillRangeEventArgs(CellRange sourceRange, CellRange targetRange) : EventArgs
{
    public CellRange SourceRange { get; } = sourceRange;

    public CellRange TargetRange { get; } = targetRange;

    public bool Cancel { get; set; }
}
