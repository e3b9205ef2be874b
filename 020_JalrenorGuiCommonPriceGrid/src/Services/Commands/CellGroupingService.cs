using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Commands;

/// <summary>
/// Groups cells of one column: one parent and the children that follow it. The selected cells are
/// the ones a command acts on; borders are redrawn around each parent and the children after it.
/// </summary>
public class CellGroupingService<T> where T : IGroupedCell
{
    public void UpdateParent(List<T> cells)
    {
        var parent = cells.Find(cell => cell.IsSelected);
        if (parent == null) return;

        cells.ForEach(cell => cell.IsParent = false);
        parent.IsParent = true;
        parent.IsChild = false;
        UpdateBorders(cells);
    }

    public void UpdateChildren(List<T> cells)
    {
        cells.Where(cell => cell.IsSelected && !cell.IsParent).ToList().ForEach(cell => cell.IsChild = true);
        UpdateBorders(cells);
    }

    public void UpdateChildrenBelowParent(T parent, List<T> cells)
    {
        cells.Skip(cells.IndexOf(parent) + 1).ToList().ForEach(cell =>
        {
            cell.IsParent = false;
            cell.IsChild = true;
        });
        UpdateBorders(cells);
    }

    public void ClearDependencies(List<T> cells)
    {
        cells.ForEach(cell =>
        {
            cell.IsParent = false;
            cell.IsChild = false;
        });
        UpdateBorders(cells);
    }

    private static void UpdateBorders(List<T> cells)
    {
        for (var i = 0; i < cells.Count; i++)
        {
            var cell = cells[i];
            var nextIsChild = i + 1 < cells.Count && cells[i + 1].IsChild;
            var inGroup = cell.IsParent || (cell.IsChild && cells.Take(i).Any(c => c.IsParent));
            cell.CellBorderType = !inGroup ? GroupedCellBorderType.None
                : cell.IsParent ? (nextIsChild ? GroupedCellBorderType.Top : GroupedCellBorderType.Single)
                : nextIsChild ? GroupedCellBorderType.Middle : GroupedCellBorderType.Bottom;
        }
    }
}
