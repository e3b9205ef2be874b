// Stand-in for the DevExpress spreadsheet document model: the value of a cell, over ClosedXML's cell value.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet;

public class CellValue
{
    internal CellValue(XLCellValue value) => XLValue = value;

    internal XLCellValue XLValue { get; }

    public bool IsDateTime => XLValue.IsDateTime;

    public DateTime DateTimeValue => XLValue.IsDateTime ? XLValue.GetDateTime() : default;

    public static implicit operator CellValue(DateTime value) => new(value);

    public static implicit operator CellValue(string value) => new(value);
}
