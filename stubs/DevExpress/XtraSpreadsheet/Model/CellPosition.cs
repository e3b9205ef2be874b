// Stand-in for the DevExpress spreadsheet command layer: a cell position, zero-based column and row.
namespace DevExpress.XtraSpreadsheet.Model;

public record CellPosition(int Column, int Row);
