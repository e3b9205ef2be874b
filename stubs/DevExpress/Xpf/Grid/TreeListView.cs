// Stand-in for the DevExpress TreeListView: a grid view whose rows are found by a key member (KeyFieldName, a
// dotted path on the row); it gives a new node per lookup, moves to and scrolls to rows, and raises ShowGridMenu when
// its grid opens a column menu (the owner calls ShowColumnMenu).
namespace DevExpress.Xpf.Grid
{
    public class TreeListView : DataViewBase
    {
        public event EventHandler<GridMenuEventArgs>? ShowGridMenu;

        public string KeyFieldName { get; set; } = string.Empty;

        public string ParentFieldName { get; set; } = string.Empty;

        public TreeListNode? GetNodeByKeyValue(object keyValue)
        {
            var row = Grid?.Items.Cast<object>().FirstOrDefault(item => Equals(GetKey(item), keyValue));
            return row == null ? null : new TreeListNode();
        }

        public void MoveLastRow()
        {
            FocusedRowHandle = (Grid?.VisibleRowCount ?? 0) - 1;
        }

        /// <summary>The cells the grid has selected, each by the handle (position) of its row.</summary>
        public List<GridCell> GetSelectedCells()
        {
            return Grid?.SelectedCells.Select(cell => new GridCell(Grid.Items.IndexOf(cell.Item))).ToList() ?? [];
        }

        /// <summary>Raises ShowGridMenu for a column menu; true when a handler kept the menu closed.</summary>
        public bool ShowColumnMenu(GridColumn column)
        {
            var args = new GridMenuEventArgs(GridMenuType.Column, new GridMenuInfo(column));
            ShowGridMenu?.Invoke(this, args);
            return args.Handled;
        }

        private object? GetKey(object row)
        {
            object? value = row;
            foreach (var name in KeyFieldName.Split('.', StringSplitOptions.RemoveEmptyEntries))
            {
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            }

            return value;
        }
    }
}
