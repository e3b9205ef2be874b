// Stand-in for the DevExpress EditGridCellData: what a cell template or template selector is given, the value of
// the cell; a cell without a template shows the value's text.
namespace DevExpress.Xpf.Grid
{
    public class EditGridCellData
    {
        public object? Value { get; set; }

        public override string ToString() => Value?.ToString() ?? string.Empty;
    }
}
