// Stand-in for the DevExpress spreadsheet command layer: the format the Format Cells dialog edits; what was set is applied to a range.
using DevExpress.Spreadsheet;

namespace DevExpress.XtraSpreadsheet.Model;

public class MergedCellFormat
{
    public CellPosition? ActiveCellPosition { get; set; }

    public string? NumberFormat { get; set; }

    internal void ApplyTo(CellRange range)
    {
        Formatting formatting = range.BeginUpdateFormatting();
        formatting.NumberFormat = NumberFormat;
        range.EndUpdateFormatting(formatting);
    }
}
