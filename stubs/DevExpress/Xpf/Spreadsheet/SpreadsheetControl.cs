// Stand-in for the DevExpress WPF spreadsheet: a plain control holding a workbook (cells held by the
// document model stand-in), loading it from DocumentSource and saving it as xlsx. It draws no cells of
// its own; Ctrl+C, Ctrl+V and its context menu run commands from the replaceable command factory.
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Spreadsheet;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Spreadsheet.Menu;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.XtraSpreadsheet.Services;

namespace DevExpress.Xpf.Spreadsheet;

/// <summary>
/// Holds a workbook and a table of services keyed by type. Keystrokes and menu clicks look up the
/// command factory service on each use, so one set through ReplaceService applies to the next
/// command.
/// </summary>
public class SpreadsheetControl : Control, ISpreadsheetControl
{
    private static readonly (string Caption, SpreadsheetCommandId Id)[] MenuCommands =
    {
        ("Insert Columns", SpreadsheetCommandId.InsertSheetColumnsContextMenuItem),
        ("Remove Columns", SpreadsheetCommandId.RemoveSheetColumnsContextMenuItem),
        ("Insert Rows", SpreadsheetCommandId.InsertSheetRowsContextMenuItem),
        ("Remove Rows", SpreadsheetCommandId.RemoveSheetRowsContextMenuItem),
        ("Clear Contents", SpreadsheetCommandId.FormatClearContentsContextMenuItem),
        ("Format Cells", SpreadsheetCommandId.FormatCellsContextMenuItem)
    };

    private readonly Dictionary<Type, object> _services = new();

    public SpreadsheetControl()
    {
        _services[typeof(ISpreadsheetCommandFactoryService)] = new SpreadsheetCommandFactoryService(this);
        ContextMenuOpening += OnContextMenuOpening;
    }

    public event EventHandler<PopupMenuShowingEventArgs>? PopupMenuShowing;
    public event EventHandler? ColumnsInserted;
    public event EventHandler? ColumnsRemoved;
    public event EventHandler? RowsInserted;
    public event EventHandler? RowsRemoved;
    /// <summary>
    /// Nothing here raises BeforeFillRange, SheetRemoving, SheetRemoved or CellEndEdit, unlike
    /// DevExpress, whose control raises them on fills, sheet removal and finished cell edits.
    /// </summary>
    public event EventHandler<BeforeFillRangeEventArgs>? BeforeFillRange;
    public event EventHandler<SheetRemovingEventArgs>? SheetRemoving;
    public event EventHandler? SheetRemoved;
    public event EventHandler<CellEndEditEventArgs>? CellEndEdit;

    public IWorkbook Document { get; } = new Workbook();

    public Worksheet ActiveWorksheet => Document.Worksheets.ActiveWorksheet;

    public CellRange Selection => ActiveWorksheet.Selection;

    /// <summary>
    /// Never set, so always false, unlike DevExpress, which reports true while a cell editor is
    /// open.
    /// </summary>
    public bool IsCellEditorActive { get; }

    public Collection<SpreadsheetMenuCustomization> MenuCustomizations { get; } = new();

    /// <summary>Path of an xlsx file; setting it loads the file into the document when it exists.</summary>
    public object DocumentSource
    {
        get => GetValue(DocumentSourceProperty);
        set => SetValue(DocumentSourceProperty, value);
    }

    public static readonly DependencyProperty DocumentSourceProperty =
        DependencyProperty.Register(nameof(DocumentSource), typeof(object), typeof(SpreadsheetControl),
            new PropertyMetadata(null, OnDocumentSourceChanged));

    private static void OnDocumentSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is SpreadsheetControl control && args.NewValue is string path && File.Exists(path))
            control.Document.LoadDocument(path);
    }

    public void SaveDocument(Stream stream, DocumentFormat format) => Document.SaveDocument(stream, format);

    public object? GetService(Type serviceType) => _services.GetValueOrDefault(serviceType);

    public void ReplaceService<T>(T service) where T : class => _services[typeof(T)] = service;

    internal void RaiseColumnsInserted() => ColumnsInserted?.Invoke(this, EventArgs.Empty);
    internal void RaiseColumnsRemoved() => ColumnsRemoved?.Invoke(this, EventArgs.Empty);
    internal void RaiseRowsInserted() => RowsInserted?.Invoke(this, EventArgs.Empty);
    internal void RaiseRowsRemoved() => RowsRemoved?.Invoke(this, EventArgs.Empty);

    private void ExecuteCommand(SpreadsheetCommandId id) =>
        ((ISpreadsheetCommandFactoryService)GetService(typeof(ISpreadsheetCommandFactoryService))!).CreateCommand(id)?.Execute();

    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
        if (Keyboard.Modifiers != ModifierKeys.Control)
            return;
        if (e.Key == Key.C)
            ExecuteCommand(SpreadsheetCommandId.CopySelection);
        else if (e.Key == Key.V)
            ExecuteCommand(SpreadsheetCommandId.PasteSelection);
    }

    /// <summary>
    /// Builds the cell menu: the command items, then the cell-menu customizations once
    /// PopupMenuShowing has seen them (an InsertAction with a BarButtonItem becomes a menu item).
    /// </summary>
    private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        var args = new PopupMenuShowingEventArgs(MenuCustomizations
            .Where(m => m.MenuType == SpreadsheetMenuType.Cell)
            .SelectMany(m => m.Customizations).ToList());
        PopupMenuShowing?.Invoke(this, args);

        var menu = new ContextMenu();
        foreach (var (caption, id) in MenuCommands)
        {
            var item = new MenuItem { Header = caption };
            item.Click += (_, _) => ExecuteCommand(id);
            menu.Items.Add(item);
        }

        foreach (var action in args.Customizations.OfType<InsertAction>())
            if (action.Content is BarButtonItem button)
                menu.Items.Add(new MenuItem { Header = button.Content ?? action.Name, Command = button.Command, CommandParameter = button.CommandParameter });

        ContextMenu = menu;
    }
}
