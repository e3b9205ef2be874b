// Stand-in for the DevExpress GridControl: a data grid with a view that tracks the focused row. Row handles
// are the rows' visible positions (the stand-in has no grouping). Paste (Ctrl+V) raises PastingFromClipboard.
// Columns can be generated from ColumnsSource through ColumnGeneratorTemplateSelector.
using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : DataGrid
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(
            nameof(View), typeof(DataViewBase), typeof(GridControl), new PropertyMetadata(null, OnViewChanged));

        public static readonly DependencyProperty ColumnsSourceProperty = DependencyProperty.Register(
            nameof(ColumnsSource), typeof(IEnumerable), typeof(GridControl), new PropertyMetadata(null, OnColumnsSourceChanged));

        public static readonly DependencyProperty ColumnGeneratorTemplateSelectorProperty = DependencyProperty.Register(
            nameof(ColumnGeneratorTemplateSelector), typeof(DataTemplateSelector), typeof(GridControl), new PropertyMetadata(null, OnColumnsSourceChanged));

        public GridControl()
        {
            CanUserAddRows = false;
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, OnPaste));
        }

        public event EventHandler<PastingFromClipboardEventArgs>? PastingFromClipboard;

        public event EventHandler<SelectedItemChangedEventArgs>? SelectedItemChanged;

        public DataViewBase View
        {
            get => (DataViewBase)GetValue(ViewProperty);
            set => SetValue(ViewProperty, value);
        }

        /// <summary>One column per item, from the GridColumn in the template the selector picks for it.</summary>
        public IEnumerable ColumnsSource
        {
            get => (IEnumerable)GetValue(ColumnsSourceProperty);
            set => SetValue(ColumnsSourceProperty, value);
        }

        public DataTemplateSelector ColumnGeneratorTemplateSelector
        {
            get => (DataTemplateSelector)GetValue(ColumnGeneratorTemplateSelectorProperty);
            set => SetValue(ColumnGeneratorTemplateSelectorProperty, value);
        }

        public int VisibleRowCount => Items.Count;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        /// <summary>
        /// DevExpress batches the updates made until EndDataUpdate into one; the stand-in's rows follow their source
        /// as it changes, so there is nothing to hold back, and the rows can be read throughout.
        /// </summary>
        public void BeginDataUpdate()
        {
        }

        public void EndDataUpdate()
        {
        }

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

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!Equals(_selectedItem, SelectedItem))
            {
                _selectedItem = SelectedItem;
                SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(SelectedItem));
            }
        }

        private object? _selectedItem;

        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            PastingFromClipboard?.Invoke(this, new PastingFromClipboardEventArgs(this));
            e.Handled = true;
        }

        private static void OnColumnsSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var grid = (GridControl)obj;
            if (args.OldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= grid.OnColumnsSourceItemsChanged;
            }

            if (args.NewValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += grid.OnColumnsSourceItemsChanged;
            }

            grid.GenerateColumns();
        }

        private void OnColumnsSourceItemsChanged(object? sender, NotifyCollectionChangedEventArgs e) => GenerateColumns();

        /// <summary>
        /// The template holds a GridColumn, alone or as a ContentControl's content, bound to the item; each cell shows
        /// the row's FieldName value through the column's CellTemplate.
        /// </summary>
        private void GenerateColumns()
        {
            Columns.Clear();
            if (ColumnsSource == null || ColumnGeneratorTemplateSelector == null)
            {
                return;
            }

            foreach (var item in ColumnsSource)
            {
                var content = ColumnGeneratorTemplateSelector.SelectTemplate(item, this)?.LoadContent();
                if ((content as GridColumn ?? (content as ContentControl)?.Content) is not GridColumn column)
                {
                    continue;
                }

                column.DataContext = item;
                var cell = new FrameworkElementFactory(typeof(ContentPresenter));
                cell.SetBinding(ContentPresenter.ContentProperty, new Binding(column.FieldName));
                cell.SetValue(ContentPresenter.ContentTemplateProperty, column.CellTemplate);
                Columns.Add(new DataGridTemplateColumn { Header = column.Header, CellTemplate = new DataTemplate { VisualTree = cell } });
            }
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
