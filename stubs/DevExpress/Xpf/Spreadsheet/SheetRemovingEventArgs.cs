// Stand-in for the DevExpress WPF spreadsheet: data of the SheetRemoving event.
namespace DevExpress.Xpf.Spreadsheet;

public class SheetRemovingEventArgs(string sheetName) : EventArgs
{
    public string SheetName { get; } = sheetName;
}
