// Stand-in for the DevExpress spreadsheet document model: the data bindings of a worksheet.
using System.Collections;

namespace DevExpress.Spreadsheet;

public class WorksheetDataBindingCollection : IEnumerable<WorksheetDataBinding>
{
    private readonly Worksheet _worksheet;
    private readonly List<WorksheetDataBinding> _bindings = new();

    internal WorksheetDataBindingCollection(Worksheet worksheet) => _worksheet = worksheet;

    /// <summary>Binds the list into one column from the given cell down, one row per item.</summary>
    public WorksheetDataBinding BindToDataSource(object dataSource, int rowIndex, int columnIndex)
    {
        var items = (IList)dataSource;
        CellRange range = _worksheet.Range.FromLTRB(columnIndex, rowIndex, columnIndex, rowIndex + Math.Max(items.Count, 1) - 1);
        var binding = new WorksheetDataBinding(range, items);
        _bindings.Add(binding);
        return binding;
    }

    public void Remove(WorksheetDataBinding binding)
    {
        binding.Detach();
        _bindings.Remove(binding);
    }

    public void Clear()
    {
        foreach (WorksheetDataBinding binding in _bindings)
            binding.Detach();
        _bindings.Clear();
    }

    /// <summary>Detaches and drops the bindings whose range matches, e.g. those wholly inside rows or columns about to be deleted.</summary>
    internal void RemoveWithin(Func<CellRange, bool> deleted)
    {
        foreach (WorksheetDataBinding binding in _bindings.Where(b => deleted(b.Range)).ToList())
            Remove(binding);
    }

    /// <summary>Drops bindings whose range ClosedXML invalidated.</summary>
    internal void Refresh() => RemoveWithin(r => !r.XLRange.RangeAddress.IsValid);

    public IEnumerator<WorksheetDataBinding> GetEnumerator() => _bindings.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
