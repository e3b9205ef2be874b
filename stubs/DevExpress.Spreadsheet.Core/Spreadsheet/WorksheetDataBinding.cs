// Stand-in for the DevExpress spreadsheet document model: a list bound into a worksheet column from a
// top cell, one row per item, showing each item's first public property and rewritten whenever the
// list or an item reports a change.
using System.Collections;
using System.ComponentModel;
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet;

public class WorksheetDataBinding
{
    private readonly IList _items;

    internal WorksheetDataBinding(CellRange range, IList items)
    {
        Range = range;
        _items = items;
        if (_items is IBindingList bindingList)
            bindingList.ListChanged += OnListChanged;
        Write();
    }

    public CellRange Range { get; }

    internal void Detach()
    {
        if (_items is IBindingList bindingList)
            bindingList.ListChanged -= OnListChanged;
    }

    private void OnListChanged(object? sender, ListChangedEventArgs e) => Write();

    private void Write()
    {
        IXLWorksheet sheet = Range.Worksheet.Sheet;
        for (int i = 0; i < _items.Count && i < Range.RowCount; i++)
        {
            object? item = _items[i];
            object? value = item?.GetType().GetProperties().FirstOrDefault()?.GetValue(item);
            sheet.Cell(Range.TopRowIndex + i + 1, Range.LeftColumnIndex + 1).Value = XLCellValue.FromObject(value);
        }
    }
}
