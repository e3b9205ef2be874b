/*
 * Builds the grid's columns from the band headers in BandsSource and rebuilds them from scratch
 * whenever that collection, a band's BandInfos collection, or one of a few band flags changes. For
 * each column, _columnInfos keeps the GridColumn descriptor that holds its ColumnInfo and plain
 * header. Summaries, selection and header menus all find their ColumnInfo through that map, so the
 * map and Columns must be cleared and refilled together. Summary values are written into the
 * column header. Selected cells are turned into GridCellPoints for SelectedCellsCommand. A
 * right-click on a column header is passed to the TreeListView's ShowColumnMenu.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.PriceGrid.Common;

namespace Jalrenor.Gui.PriceGrid.Controls;

/// <summary>
/// The price grid: one column per ColumnInfo of the shown bands of the visible band headers in BandsSource (a
/// tenor column for the tenor header), each cell handing the row member at the column's BindingPath to the
/// resource "{ColumnType}CellTemplateSelector" or else "{ColumnType}CellTemplate". The selected cells go to
/// SelectedCellsCommand as GridCellPoints; the custom summary of each SummaryItems entry (the average or
/// spread of its ColumnInfo) is shown under the column header; a column's header menu is the resource
/// "{ColumnType}ColumnMenu" on its ColumnInfo, opened as the TreeListView's ShowGridMenu allows.
/// </summary>
[ExcludeFromCodeCoverage]
public class GridControlEx : GridControl
{
    /// <summary>
    /// Setting this moves the collection-changed handler from the old collection to the new one and
    /// rebuilds the columns; null gives an empty grid.
    /// </summary>
    public static readonly DependencyProperty BandsSourceProperty = DependencyProperty.Register(
        nameof(BandsSource), typeof(IEnumerable), typeof(GridControlEx), new PropertyMetadata(null, OnBandsSourceChanged));

    /// <summary>
    /// Receives a List&lt;GridCellPoint&gt; on every selection change, including an empty list when
    /// nothing is selected.
    /// </summary>
    public static readonly DependencyProperty SelectedCellsCommandProperty = DependencyProperty.Register(
        nameof(SelectedCellsCommand), typeof(ICommand), typeof(GridControlEx));

    /// <summary>
    /// A new list refreshes the column headers. Adding to the same list does not, because nothing
    /// listens to the list itself.
    /// </summary>
    public static readonly DependencyProperty SummaryItemsProperty = DependencyProperty.Register(
        nameof(SummaryItems), typeof(IList<GridSummaryItem>), typeof(GridControlEx), new PropertyMetadata(null, OnSummaryChanged));

    /// <summary>
    /// The value itself is never read; assigning a different list only triggers RefreshSummaries.
    /// </summary>
    public static readonly DependencyProperty SummaryChangesProperty = DependencyProperty.Register(
        nameof(SummaryChanges), typeof(IList<ColumnInfo>), typeof(GridControlEx), new PropertyMetadata(null, OnSummaryChanged));

    /// <summary>
    /// Maps each created column to the GridColumn passed to CreateColumn. The GridColumn's
    /// DataContext is the ColumnInfo and its Header is the header without a summary. Cells and
    /// headers of columns missing from this map are ignored.
    /// </summary>
    private readonly Dictionary<DataGridColumn, GridColumn> _columnInfos = new();

    public GridControlEx()
    {
        AutoGenerateColumns = false;
        // Cell selection is what gives each selected cell a Column for OnSelectedCellsChanged to
        // map.
        SelectionUnit = DataGridSelectionUnit.Cell;
        SelectedCellsChanged += (_, _) => OnSelectedCellsChanged();
        ContextMenuOpening += OnContextMenuOpening;
    }

    public IEnumerable BandsSource
    {
        get => (IEnumerable)GetValue(BandsSourceProperty);
        set => SetValue(BandsSourceProperty, value);
    }

    public ICommand SelectedCellsCommand
    {
        get => (ICommand)GetValue(SelectedCellsCommandProperty);
        set => SetValue(SelectedCellsCommandProperty, value);
    }

    public IList<GridSummaryItem> SummaryItems
    {
        get => (IList<GridSummaryItem>)GetValue(SummaryItemsProperty);
        set => SetValue(SummaryItemsProperty, value);
    }

    /// <summary>Columns whose summary changed; any change refreshes the summaries.</summary>
    public IList<ColumnInfo> SummaryChanges
    {
        get => (IList<ColumnInfo>)GetValue(SummaryChangesProperty);
        set => SetValue(SummaryChangesProperty, value);
    }

    /// <summary>The custom summary of an item: its column's spread when one is chosen, else its average.</summary>
    public static decimal? GetCustomSummary(GridSummaryItem item)
    {
        // Example: with ShowSummary true, SpreadPrice 0.5 and AveragePrice 1.25 the result is 0.5.
        // With SpreadPrice null it is 1.25. With ShowSummary false or a Tag that is not a
        // ColumnInfo it is null.
        return item.Tag is ColumnInfo { ShowSummary: true } columnInfo ? columnInfo.SpreadPrice ?? columnInfo.AveragePrice : null;
    }

    private static void OnBandsSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        var grid = (GridControlEx)obj;
        // Unhooking the old collection stops a replaced BandsSource from still triggering
        // rebuilds.
        if (args.OldValue is INotifyCollectionChanged oldBands)
        {
            oldBands.CollectionChanged -= grid.OnBandsChanged;
        }

        if (args.NewValue is INotifyCollectionChanged newBands)
        {
            newBands.CollectionChanged += grid.OnBandsChanged;
        }

        grid.GenerateColumns();
    }

    private void OnBandsChanged(object? sender, NotifyCollectionChangedEventArgs e) => GenerateColumns();

    /// <summary>
    /// Only the flags that decide which columns exist trigger a rebuild; other property changes,
    /// such as prices, do not. The rebuild is queued on the dispatcher rather than run inside the
    /// handler, so each qualifying change queues its own rebuild.
    /// </summary>
    private void OnBandPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName is nameof(IPriceBandHeaderInfo.IsVisible) or nameof(LivePriceHeaderBandInfo.ShowPremiums)
            or nameof(ManualPriceHeaderBandInfo.ShowChatPrice) or nameof(LivePriceHeaderBandInfo.BandInfos)
            or nameof(LivePriceBandInfo.ShowChangeOnClose))
        {
            Dispatcher.BeginInvoke(new Action(GenerateColumns));
        }
    }

    private void OnBandInfosChanged(object? sender, NotifyCollectionChangedEventArgs e) => Dispatcher.BeginInvoke(new Action(GenerateColumns));

    private void GenerateColumns()
    {
        // Both are cleared first so the new columns follow BandsSource order, and stale columns
        // don't stay in the map.
        Columns.Clear();
        _columnInfos.Clear();
        foreach (var band in BandsSource?.OfType<IBandHeaderInfo>() ?? [])
        {
            // Removing before adding keeps one handler per band across repeated rebuilds. Hidden
            // bands are hooked too, so turning IsVisible on brings their columns back.
            band.PropertyChanged -= OnBandPropertyChanged;
            band.PropertyChanged += OnBandPropertyChanged;
            switch (band)
            {
                case TenorHeaderBandInfo:
                    // The tenor column has an empty band header, so its header trims to "Tenor",
                    // and its GridCellPoints carry PriceCellIndex -1.
                    AddColumn(new ColumnInfo(ColumnType.Tenor) { Header = "Tenor", BindingPath = nameof(TenorPriceRowViewModel.Tenor), PriceCellIndex = -1 }, string.Empty);
                    break;
                case LivePriceHeaderBandInfo { IsVisible: true } live:
                    // The live band's own LivePriceBandInfo is hooked as well, so its
                    // ShowChangeOnClose change also rebuilds.
                    live.LivePriceBandInfo.PropertyChanged -= OnBandPropertyChanged;
                    live.LivePriceBandInfo.PropertyChanged += OnBandPropertyChanged;
                    AddBandColumns(live.Header, live.BandInfos);
                    break;
                case ManualPriceHeaderBandInfo { IsVisible: true } manual:
                    AddBandColumns(manual.Header, manual.BandInfos);
                    break;
            }
        }

        RefreshSummaries();
    }

    /// <summary>A band shown once stays in BandInfos while hidden, so only the bands whose flag is on give columns.</summary>
    private void AddBandColumns(string bandHeader, ObservableCollection<IBandInfo> bandInfos)
    {
        // Same remove-then-add pattern, so a rebuild never stacks handlers on a BandInfos
        // collection.
        bandInfos.CollectionChanged -= OnBandInfosChanged;
        bandInfos.CollectionChanged += OnBandInfosChanged;
        foreach (var bandInfo in bandInfos)
        {
            // Example: a PremiumsBandInfo with ShowPremiums on gives two columns, bid then ask;
            // with it off, or for any other band type, no columns.
            IEnumerable<ColumnInfo> columns = bandInfo switch
            {
                LivePriceBandInfo live => [live.LivePriceColumnInfo],
                ChangeOnCloseBandInfo { ShowChangeOnClose: true } changeOnClose => [changeOnClose.ChangeOnCloseColumnInfo],
                PremiumsBandInfo { ShowPremiums: true } premiums => [premiums.BidMarginColumnInfo, premiums.AskMarginColumnInfo],
                ManualPriceBandInfo manual => [manual.ManualPriceColumnInfo],
                ChatPriceBandInfo { ShowChatPrice: true } chat => [chat.ChatPriceColumnInfo],
                _ => []
            };
            foreach (var columnInfo in columns.Where(c => c != null))
            {
                AddColumn(columnInfo, bandHeader);
            }
        }
    }

    private void AddColumn(ColumnInfo columnInfo, string bandHeader)
    {
        // The GridColumn is a descriptor: it is handed to CreateColumn and kept in _columnInfos
        // rather than added itself. Example: band "Live" and column "Bid" give "Live Bid". A
        // missing template resource leaves that property null.
        var gridColumn = new GridColumn
        {
            DataContext = columnInfo,
            Header = $"{bandHeader} {columnInfo.Header}".Trim(),
            FieldName = columnInfo.BindingPath,
            CellTemplateSelector = (DataTemplateSelector)TryFindResource($"{columnInfo.ColumnType}CellTemplateSelector"),
            CellTemplate = (DataTemplate)TryFindResource($"{columnInfo.ColumnType}CellTemplate"),
        };
        var column = CreateColumn(gridColumn);
        column.IsReadOnly = columnInfo.IsReadonly;
        // A Width of zero or less means auto width.
        column.Width = columnInfo.Width > 0 ? columnInfo.Width : DataGridLength.Auto;
        if (TryFindResource($"{columnInfo.ColumnType}ColumnMenu") is ContextMenu menu)
        {
            // Setting the menu's DataContext to the ColumnInfo makes its bindings act on this
            // column; the menu reaches the header through the header style.
            menu.DataContext = columnInfo;
            column.HeaderStyle = new Style(typeof(DataGridColumnHeader)) { Setters = { new Setter(ContextMenuProperty, menu) } };
        }

        _columnInfos[column] = gridColumn;
        Columns.Add(column);
    }

    private static void OnSummaryChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) => ((GridControlEx)obj).RefreshSummaries();

    private void RefreshSummaries()
    {
        // Only items tagged with a ColumnInfo count. Two items with the same ColumnInfo would make
        // ToDictionary throw.
        var summaries = (SummaryItems ?? []).Where(item => item.Tag is ColumnInfo).ToDictionary(item => (ColumnInfo)item.Tag!, GetCustomSummary);
        foreach (var (column, gridColumn) in _columnInfos)
        {
            var columnInfo = (ColumnInfo)gridColumn.DataContext;
            // The header is rebuilt from the stored plain header, so repeated refreshes don't
            // stack values. Example: "Live Bid" with 1.25 becomes "Live Bid\n1.25"; a null value
            // leaves "Live Bid".
            column.Header = summaries.TryGetValue(columnInfo, out var value) && value.HasValue ? $"{gridColumn.Header}\n{value}" : gridColumn.Header;
        }
    }

    private void OnSelectedCellsChanged()
    {
        // Cells with no column, or in a column not in the map, are dropped. The row is the item's
        // index in Items, which is -1 for an item not found there.
        var points = SelectedCells
            .Where(cell => cell.Column != null && _columnInfos.ContainsKey(cell.Column))
            .Select(cell => (Row: Items.IndexOf(cell.Item), Column: (ColumnInfo)_columnInfos[cell.Column].DataContext))
            .Select(cell => new GridCellPoint(cell.Row, cell.Column.ColumnType, cell.Column.PriceCellIndex))
            .ToList();
        // The "== true" check also covers a null command; the command runs only when CanExecute
        // accepts the points.
        if (SelectedCellsCommand?.CanExecute(points) == true)
        {
            SelectedCellsCommand.Execute(points);
        }
    }

    private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        var source = e.OriginalSource as DependencyObject;
        // Walks up from the clicked element to the nearest column header; source becomes null when
        // the click was not inside a header.
        while (source != null && source is not DataGridColumnHeader)
        {
            source = System.Windows.Media.VisualTreeHelper.GetParent(source);
        }

        var header = source as DataGridColumnHeader;
        if (header?.Column != null && View is TreeListView view && _columnInfos.TryGetValue(header.Column, out var column))
        {
            // Handled takes ShowColumnMenu's result, so when it returns false the context menu
            // opens as usual.
            e.Handled = view.ShowColumnMenu(column);
        }
    }
}
