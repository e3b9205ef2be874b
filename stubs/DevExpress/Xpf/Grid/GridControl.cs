// Stand-in for the DevExpress GridControl: a data grid with a view that tracks the focused row. Row handles
// are the rows' visible positions (the stand-in has no grouping). Paste (Ctrl+V) raises PastingFromClipboard.
// Columns come from the GridColumns declared as its content, or are generated from ColumnsSource through
// ColumnGeneratorTemplateSelector; their cells are handed to the templates as EditGridCellData.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace DevExpress.Xpf.Grid
{
    [ContentProperty(nameof(GridColumns))]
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

        /// <summary>The GridColumns declared as the grid's content (DevExpress's columns), shown once the grid is initialized.</summary>
        public Collection<GridColumn> GridColumns { get; } = [];

        public int VisibleRowCount => Items.Count;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        public int GetRowVisibleIndexByHandle(int rowHandle) => rowHandle;

        /// <summary>The index in ItemsSource of the row at the handle, which follows the view's sorting.</summary>
        public int GetRowListIndex(int rowHandle) => ItemsSource is IList list ? list.IndexOf(Items[rowHandle]) : rowHandle;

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
        /// The template holds a GridColumn, alone or as a ContentControl's content, bound to the item.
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
                Columns.Add(CreateColumn(column));
            }
        }

        /// <summary>
        /// The grid column showing a GridColumn. Each cell is handed to the column's CellTemplateSelector, else its
        /// CellTemplate (CellEditTemplate while edited), as DevExpress hands it: an EditGridCellData whose Value is
        /// the row's FieldName member.
        /// </summary>
        protected static DataGridTemplateColumn CreateColumn(GridColumn column)
        {
            return new DataGridTemplateColumn
            {
                Header = column.Header,
                CellTemplate = CellDataTemplate(column.FieldName, column.CellTemplate, column.CellTemplateSelector),
                CellEditingTemplate = column.CellEditTemplate == null ? null : CellDataTemplate(column.FieldName, column.CellEditTemplate, null),
            };
        }

        private static DataTemplate CellDataTemplate(string fieldName, DataTemplate? template, DataTemplateSelector? selector)
        {
            var cell = new FrameworkElementFactory(typeof(ContentPresenter));
            cell.SetBinding(ContentPresenter.ContentProperty, new Binding(fieldName) { Converter = new EditGridCellDataConverter() });
            if (selector != null)
            {
                cell.SetValue(ContentPresenter.ContentTemplateSelectorProperty, selector);
            }
            else
            {
                cell.SetValue(ContentPresenter.ContentTemplateProperty, template);
            }

            return new DataTemplate { VisualTree = cell };
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            foreach (var column in GridColumns)
            {
                Columns.Add(CreateColumn(column));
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
