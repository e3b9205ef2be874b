// Stand-in for the DevExpress spreadsheet document model: format changes made between
// CellRange.BeginUpdateFormatting and EndUpdateFormatting; only what was set is applied.
namespace DevExpress.Spreadsheet;

public class Formatting
{
    public string? NumberFormat { get; set; }
}
