// Stand-in for the DevExpress GridSummaryItem: one total-summary entry of a grid; the field it sums, its kind
// and a Tag the owner keeps with it for a custom summary.
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    public class GridSummaryItem
    {
        public string FieldName { get; set; } = string.Empty;

        public object? Tag { get; set; }

        public SummaryItemType SummaryType { get; set; }
    }
}
