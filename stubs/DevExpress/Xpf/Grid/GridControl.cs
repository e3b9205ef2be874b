// Stand-in for the DevExpress GridControl: a data grid with a view that tracks the focused row. Row handles
// are the rows' visible positions (the stand-in has no grouping). Paste (Ctrl+V) raises PastingFromClipboard.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataGrid
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View), typeof(DataViewBase), typeof(GridControl), new PropertyMetadata(null, OnViewChanged));

        public GridControl()
        {
            CanUserAddRows = false;
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, OnPaste));
        }

        public event EventHandler<PastingFromClipboardEventArgs>? PastingFromClipboard;

        public DataViewBase View
        {
            get => (DataViewBase)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        public int VisibleRowCount => Items.Count;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        internal void FocusRow(int rowHandle)
        {
            if (rowHandle < 0 || rowHandle >= VisibleRowCount)
            {
                return;
            }

            var item = Items[rowHandle];
            SelectedItem = item;
            CurrentItem = item;
            ScrollIntoView(item);
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (View != null)
            {
                View.FocusedRowHandle = CurrentItem == null ? -1 : Items.IndexOf(CurrentItem);
            }
        }

        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            PastingFromClipboard?.Invoke(this, new PastingFromClipboardEventArgs(this));
            e.Handled = true;
        }

        private static void OnViewChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var grid = (GridControl)obj;
            if (args.OldValue is DataViewBase oldView)
            {
                oldView.Grid = null;
                grid.RemoveLogicalChild(oldView);
            }

            if (args.NewValue is DataViewBase newView)
            {
                newView.Grid = grid;
                grid.AddLogicalChild(newView);
            }
        }
    }
}
