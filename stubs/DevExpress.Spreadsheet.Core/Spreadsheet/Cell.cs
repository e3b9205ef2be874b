// Stand-in for the DevExpress spreadsheet document model: one cell, held by ClosedXML.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet;

public class Cell : CellRange
{
    private readonly IXLCell _cell;

    internal Cell(Worksheet worksheet, IXLCell cell) : base(worksheet, cell.AsRange()) => _cell = cell;

    public int ColumnIndex => _cell.Address.ColumnNumber - 1;

    public CellValue Value
    {
        get => new(_cell.Value);
        set => _cell.Value = value.XLValue;
    }
}
