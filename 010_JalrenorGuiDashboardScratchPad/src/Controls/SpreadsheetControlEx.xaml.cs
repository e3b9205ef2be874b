/*
 * Extends the DevExpress WPF spreadsheet control so a view model can drive it through dependency
 * properties. User actions (a drag fill, a cell edit, a sheet removal, loading, and the
 * context-menu Import item) are packed into argument objects. Each carries the worksheet id and a
 * snapshot of that sheet's data bindings and is passed to the matching bound command. Assigning
 * one of the update objects (tenors, headers, cells to clear, bindings) writes directly into the
 * document. Each event handler is attached only once per instance, the first time its command
 * property changes, and guard flags stop it from being attached again. The WorksheetDataBindings
 * dictionary, keyed by worksheet id, is refreshed after row or column inserts and removals and
 * after binding updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using DevExpress.Spreadsheet;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Spreadsheet;
using DevExpress.Xpf.Spreadsheet.Menu;
using DevExpress.XtraSpreadsheet;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Controls;

[ExcludeFromCodeCoverage]
public class SpreadsheetControlEx : SpreadsheetControl
{
    public SpreadsheetControlEx()
    {
        // Only the Import entry of the context menu is customised. See OnPopupMenuShowing.
        PopupMenuShowing += OnPopupMenuShowing;
        // After any structural row or column change, the active worksheet's bindings are re-read
        // into WorksheetDataBindings so the dictionary matches the sheet as it is after the
        // change.
        ColumnsInserted += (_, _) =>
        {
            UpdateWorksheetDataBindings(this, ActiveWorksheet);
        };
        ColumnsRemoved += (_, _) =>
        {
            UpdateWorksheetDataBindings(this, ActiveWorksheet);
        };
        RowsInserted += (_, _) =>
        {
            UpdateWorksheetDataBindings(this, ActiveWorksheet);
        };
        RowsRemoved += (_, _) =>
        {
            UpdateWorksheetDataBindings(this, ActiveWorksheet);
        };
    }

    public CellRange CopySelection
    {
        get => (CellRange)GetValue(CopySelectionProperty);
        set => SetValue(CopySelectionProperty, value);
    }

    public static readonly DependencyProperty CopySelectionProperty =
        DependencyProperty.Register(nameof(CopySelection), typeof(CellRange), typeof(SpreadsheetControlEx));

    public DelegateCommand<InsertColumnsArgs> InsertColumnsCommand
    {
        get => (DelegateCommand<InsertColumnsArgs>)GetValue(InsertColumnsCommandProperty);
        set => SetValue(InsertColumnsCommandProperty, value);
    }

    public static readonly DependencyProperty InsertColumnsCommandProperty =
        DependencyProperty.Register(nameof(InsertColumnsCommand), typeof(DelegateCommand<InsertColumnsArgs>),
            typeof(SpreadsheetControlEx));

    public DelegateCommand<PreRemoveColumnsArgs> PreRemoveColumnsCommand
    {
        get => (DelegateCommand<PreRemoveColumnsArgs>)GetValue(PreRemoveColumnsCommandProperty);
        set => SetValue(PreRemoveColumnsCommandProperty, value);
    }

    public static readonly DependencyProperty PreRemoveColumnsCommandProperty =
        DependencyProperty.Register(nameof(PreRemoveColumnsCommand), typeof(DelegateCommand<PreRemoveColumnsArgs>),
            typeof(SpreadsheetControlEx));

    public DelegateCommand<PostRemoveColumnsArgs> PostRemoveColumnsCommand
    {
        get => (DelegateCommand<PostRemoveColumnsArgs>)GetValue(PostRemoveColumnsCommandProperty);
        set => SetValue(PostRemoveColumnsCommandProperty, value);
    }

    public static readonly DependencyProperty PostRemoveColumnsCommandProperty =
        DependencyProperty.Register(nameof(PostRemoveColumnsCommand), typeof(DelegateCommand<PostRemoveColumnsArgs>),
            typeof(SpreadsheetControlEx));

    public DelegateCommand<InsertRowsArgs> InsertRowsCommand
    {
        get => (DelegateCommand<InsertRowsArgs>)GetValue(InsertRowsCommandProperty);
        set => SetValue(InsertRowsCommandProperty, value);
    }

    public static readonly DependencyProperty InsertRowsCommandProperty =
        DependencyProperty.Register(nameof(InsertRowsCommand), typeof(DelegateCommand<InsertRowsArgs>),
            typeof(SpreadsheetControlEx));

    public DelegateCommand<RemoveRowsArgs> RemoveRowsCommand
    {
        get => (DelegateCommand<RemoveRowsArgs>)GetValue(RemoveRowsCommandProperty);
        set => SetValue(RemoveRowsCommandProperty, value);
    }

    public static readonly DependencyProperty RemoveRowsCommandProperty =
        DependencyProperty.Register(nameof(RemoveRowsCommand), typeof(DelegateCommand<RemoveRowsArgs>),
            typeof(SpreadsheetControlEx));

    public DelegateCommand<CopyPasteArgs> CopyPasteCommand
    {
        get => (DelegateCommand<CopyPasteArgs>)GetValue(CopyPasteCommandProperty);
        set => SetValue(CopyPasteCommandProperty, value);
    }

    public static readonly DependencyProperty CopyPasteCommandProperty =
        DependencyProperty.Register(nameof(CopyPasteCommand), typeof(DelegateCommand<CopyPasteArgs>),
            typeof(SpreadsheetControlEx));

    public DelegateCommand<DragFillRangeArgs> DragFillRangeCommand
    {
        get => (DelegateCommand<DragFillRangeArgs>)GetValue(DragFillRangeCommandProperty);
        set => SetValue(DragFillRangeCommandProperty, value);
    }

    public static readonly DependencyProperty DragFillRangeCommandProperty =
        DependencyProperty.Register(nameof(DragFillRangeCommand), typeof(DelegateCommand<DragFillRangeArgs>),
            typeof(SpreadsheetControlEx), new PropertyMetadata(null, OnDragFillRangeCommandChanged));

    /// <summary>
    /// Set the first time DragFillRangeCommand changes, so that later reassignments do not attach a
    /// second BeforeFillRange handler. The handler reads the current command value at fill time, so
    /// a new command takes effect without reattaching.
    /// </summary>
    private bool _dragFillHandlerAttached;

    private static void OnDragFillRangeCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs a)
    {
        if (obj is not SpreadsheetControlEx spreadsheet || spreadsheet._dragFillHandlerAttached)
            return;

        spreadsheet._dragFillHandlerAttached = true;

        spreadsheet.BeforeFillRange += (_, args) =>
        {
            Worksheet worksheet = spreadsheet.ActiveWorksheet;

            // The direction is judged only by the bottom rows. A fill whose target ends lower than
            // the source counts as downward, and every other fill takes the upward branch.
            bool filledDown = args.TargetRange.BottomRowIndex > args.SourceRange.BottomRowIndex;
            // One row is dropped from the target: the top row when filling down, the bottom row
            // otherwise. For example, with source bottom row 2 and target rows 2..5, the copy goes
            // to rows 3..5. With source rows 5..5 and target rows 2..5, it goes to rows 2..4.
            int topRowIndex = filledDown ? args.TargetRange.TopRowIndex+1 : args.TargetRange.TopRowIndex;
            int bottomRowIndex = filledDown ? args.TargetRange.BottomRowIndex : args.TargetRange.BottomRowIndex-1;

            CellRange targetRange = worksheet.Range.FromLTRB(args.TargetRange.LeftColumnIndex, topRowIndex,
                args.TargetRange.RightColumnIndex, bottomRowIndex);

            // The source is copied into the trimmed range here, instead of letting the control
            // perform its own fill series.
            targetRange.CopyFrom(args.SourceRange);

            // This is a list copy of the sheet's bindings, taken after the copy above. It is null
            // when the sheet exposes no binding collection.
            List<WorksheetDataBinding> worksheetDataBindings = worksheet.DataBindings?.ToList();

            var dragFillRangeArgs = new DragFillRangeArgs(worksheet.Id, args.SourceRange, targetRange, worksheetDataBindings);

            spreadsheet.DragFillRangeCommand?.Execute(dragFillRangeArgs);

            // Cancelling stops the built-in fill, so the cells hold only the copy above plus
            // whatever the command does.
            args.Cancel = true;
        };
    }

    /// <summary>
    /// Maps a worksheet id to the bindings last read from that sheet. It is written only through
    /// UpdateWorksheetDataBindings and cleared by ClearBindings.
    /// </summary>
    public Dictionary<int, List<WorksheetDataBinding>> WorksheetDataBindings
    {
        get => (Dictionary<int, List<WorksheetDataBinding>>)GetValue(WorksheetDataBindingsProperty);
        set => SetValue(WorksheetDataBindingsProperty, value);
    }

    public static readonly DependencyProperty WorksheetDataBindingsProperty =
        DependencyProperty.Register(nameof(WorksheetDataBindings), typeof(Dictionary<int, List<WorksheetDataBinding>>), typeof(SpreadsheetControlEx));

    public DelegateCommand<ImportPriceGridArgs> ImportPricesCommand
    {
        get => (DelegateCommand<ImportPriceGridArgs>)GetValue(ImportPricesCommandProperty);
        set => SetValue(ImportPricesCommandProperty, value);
    }

    public static readonly DependencyProperty ImportPricesCommandProperty =
        DependencyProperty.Register(nameof(ImportPricesCommand), typeof(DelegateCommand<ImportPriceGridArgs>),
            typeof(SpreadsheetControlEx));

    public DelegateCommand<ClearContentsArgs> ClearContentsCommand
    {
        get => (DelegateCommand<ClearContentsArgs>)GetValue(ClearContentsCommandProperty);
        set => SetValue(ClearContentsCommandProperty, value);
    }

    public static readonly DependencyProperty ClearContentsCommandProperty =
        DependencyProperty.Register(nameof(ClearContentsCommand), typeof(DelegateCommand<ClearContentsArgs>),
            typeof(SpreadsheetControlEx), new FrameworkPropertyMetadata(null));

    public DelegateCommand<object> OnLoadedCommand
    {
        get => (DelegateCommand<object>)GetValue(OnLoadedCommandProperty);
        set => SetValue(OnLoadedCommandProperty, value);
    }

    public static readonly DependencyProperty OnLoadedCommandProperty =
        DependencyProperty.Register(nameof(OnLoadedCommand), typeof(DelegateCommand<object>),
            typeof(SpreadsheetControlEx), new PropertyMetadata(OnLoadedCommandChanged));

    /// <summary>
    /// Guards against attaching more than one Loaded handler per instance.
    /// </summary>
    private bool _loadedHandlerAttached;

    private static void OnLoadedCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs a)
    {
        if (obj is not SpreadsheetControlEx spreadsheet || spreadsheet._loadedHandlerAttached)
            return;

        spreadsheet._loadedHandlerAttached = true;

        // The control itself is the command parameter. Only Loaded events raised after the command
        // is first set are seen; one that already happened is not replayed.
        spreadsheet.Loaded += (_, _) =>
        {
            spreadsheet.OnLoadedCommand?.Execute(spreadsheet);
        };
    }

    public DelegateCommand<object> WorksheetRemovedCommand
    {
        get => (DelegateCommand<object>)GetValue(WorksheetRemovedCommandProperty);
        set => SetValue(WorksheetRemovedCommandProperty, value);
    }

    /// <summary>
    /// Holds the id captured in SheetRemoving, because the SheetRemoved handler takes its id from
    /// here. If no sheet matched the removed name, the previous id is left in place.
    /// </summary>
    public int SheetRemovingId { get; set; }

    public static readonly DependencyProperty WorksheetRemovedCommandProperty =
        DependencyProperty.Register(nameof(WorksheetRemovedCommand), typeof(DelegateCommand<object>),
            typeof(SpreadsheetControlEx), new PropertyMetadata(null, OnWorksheetRemovedCommandChanged));

    private bool _sheetRemovedHandlersAttached;

    private static void OnWorksheetRemovedCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs a)
    {
        if (obj is not SpreadsheetControlEx spreadsheet || spreadsheet._sheetRemovedHandlersAttached)
            return;

        spreadsheet._sheetRemovedHandlersAttached = true;

        spreadsheet.SheetRemoving += (_, args) =>
        {
            // The sheet is found by name, since that is what the removing event supplies. The id
            // is read before the sheet is gone.
            var worksheet = spreadsheet.Document.Worksheets.FirstOrDefault(w => w.Name == args.SheetName);

            if (worksheet == null)
                return;
            
            spreadsheet.SheetRemovingId = worksheet.Id;
        };

        spreadsheet.SheetRemoved += (_, _) =>
        {
            spreadsheet.WorksheetRemovedCommand?.Execute(spreadsheet.SheetRemovingId);
        };
    }

    public DelegateCommand<CellEndEditArgs> CellValueChangedCommand
    {
        get => (DelegateCommand<CellEndEditArgs>)GetValue(CellValueChangedCommandProperty);
        set => SetValue(CellValueChangedCommandProperty, value);
    }

    public static readonly DependencyProperty CellValueChangedCommandProperty =
        DependencyProperty.Register(nameof(CellValueChangedCommand), typeof(DelegateCommand<CellEndEditArgs>),
            typeof(SpreadsheetControlEx), new FrameworkPropertyMetadata(OnCellValueChangeCommandChanged));

    private bool _cellEndEditHandlerAttached;

    private static void OnCellValueChangeCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs a)
    {
        if (obj is not SpreadsheetControlEx spreadsheet || spreadsheet._cellEndEditHandlerAttached)
            return;

        spreadsheet._cellEndEditHandlerAttached = true;

        // The row and column come from the edit event. The worksheet id and the bindings snapshot
        // both come from the active worksheet at the moment editing ends.
        spreadsheet.CellEndEdit += (_, eventArgs) =>
        {
            List<WorksheetDataBinding> worksheetDataBindings = spreadsheet.ActiveWorksheet.DataBindings?.ToList();
            int worksheetId = spreadsheet.Document.Worksheets.ActiveWorksheet.Id;

            var cellEndEditArgs = new CellEndEditArgs(eventArgs.RowIndex, eventArgs.ColumnIndex, worksheetId, worksheetDataBindings);

            spreadsheet.CellValueChangedCommand?.Execute(cellEndEditArgs);
        };
    }

    /// <summary>
    /// Set a new instance for each change. The change callback runs only when the value differs, so
    /// assigning the same instance again writes nothing.
    /// </summary>
    public WorksheetTenorsUpdate TenorCellUpdates
    {
        get => (WorksheetTenorsUpdate)GetValue(TenorCellUpdatesProperty);
        set => SetValue(TenorCellUpdatesProperty, value);
    }

    public static readonly DependencyProperty TenorCellUpdatesProperty =
        DependencyProperty.Register(nameof(TenorCellUpdates), typeof(WorksheetTenorsUpdate),
            typeof(SpreadsheetControlEx), new FrameworkPropertyMetadata(OnTenorCellUpdates));

    /// <summary>
    /// Ignores null values and updates for worksheet ids not present in the document. Each column
    /// range in the update is formatted and filled in turn.
    /// </summary>
    private static void OnTenorCellUpdates(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is not SpreadsheetControlEx spreadsheet ||
            args.NewValue is not WorksheetTenorsUpdate update)
            return;

        Worksheet worksheet = spreadsheet.Document.Worksheets.FirstOrDefault(w => w.Id == update.WorksheetId);

        if (worksheet is null)
            return;


        foreach (var (columnCellRange, tenors) in update.TenorCellRanges)
        {
            UpdateTenorRange(worksheet, columnCellRange, tenors);
        }
    }

    /// <summary>
    /// The whole range from TopRowIndex to BottomRowIndex gets the month-and-two-digit-year format.
    /// Tenors are then written one per row from the top, in collection order. For example, a top
    /// row of 4 with three tenors writes rows 4, 5 and 6. The count of tenors, not BottomRowIndex,
    /// decides how many rows receive values.
    /// </summary>
    private static void UpdateTenorRange(Worksheet worksheet, ColumnCellRange columnCellRange, ICollection<DateTime> tenors)
    {
        CellRange cellRange = worksheet.Range.FromLTRB(columnCellRange.ColumnIndex, columnCellRange.TopRowIndex, columnCellRange.ColumnIndex, columnCellRange.BottomRowIndex);

        Formatting formatting = cellRange.BeginUpdateFormatting();
        formatting.NumberFormat = "mmmyy";
        cellRange.EndUpdateFormatting(formatting);
        
        int rowIndex = columnCellRange.TopRowIndex;
        
        foreach (DateTime tenor in tenors)
        {
            worksheet.Cells[rowIndex++, columnCellRange.ColumnIndex].Value = tenor;
        }

    }

    public WorksheetHeadersUpdate HeadersUpdate
    {
        get => (WorksheetHeadersUpdate)GetValue(HeadersUpdateProperty);
        set => SetValue(HeadersUpdateProperty, value);
    }

    public static readonly DependencyProperty HeadersUpdateProperty =
        DependencyProperty.Register(nameof(HeadersUpdate), typeof(WorksheetHeadersUpdate),
            typeof(SpreadsheetControlEx), new FrameworkPropertyMetadata(OnHeadersUpdate));

    /// <summary>
    /// Ignores null values, unknown worksheet ids and null or empty header lists. Every early
    /// return happens before BeginUpdate, so BeginUpdate and EndUpdate always stay paired.
    /// </summary>
    private static void OnHeadersUpdate(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is not SpreadsheetControlEx spreadsheet ||
            args.NewValue is not WorksheetHeadersUpdate headersUpdate)
            return;

        Worksheet worksheet = spreadsheet.Document.Worksheets.FirstOrDefault(w => w.Id == headersUpdate.WorksheetId);

        if (worksheet is null)
            return;

        if (headersUpdate.Headers is null || !headersUpdate.Headers.Any())
            return;

        spreadsheet.Document.BeginUpdate();

        // The cleared span reaches one column past the headers' right end. For example, TopLeft
        // column 2 with 3 headers clears formats in columns 2..6 of the header row, while headers
        // go into columns 2, 3 and 4.
        int rightColumnIndex = headersUpdate.TopLeft.ColumnIndex + headersUpdate.Headers.Count + 1;
        CellRange clearFormatRange = worksheet.Range.FromLTRB(headersUpdate.TopLeft.ColumnIndex, headersUpdate.TopLeft.RowIndex, rightColumnIndex, headersUpdate.TopLeft.RowIndex);

        Formatting formatting = clearFormatRange.BeginUpdateFormatting();
        worksheet.ClearFormats(clearFormatRange);
        clearFormatRange.EndUpdateFormatting(formatting);

        int columnIndex = headersUpdate.TopLeft.ColumnIndex;
        // Headers are written left to right along the single row at TopLeft, in list order.
        foreach (string header in headersUpdate.Headers)
            worksheet.Cells[headersUpdate.TopLeft.RowIndex, columnIndex++].Value = header;

        // Ends the batch opened above, so the header writes are applied together.
        spreadsheet.Document.EndUpdate();
    }

    public WorksheetClearCellsUpdate ClearCellsUpdate
    {
        get => (WorksheetClearCellsUpdate)GetValue(ClearCellsUpdateProperty);
        set => SetValue(ClearCellsUpdateProperty, value);
    }

    public static readonly DependencyProperty ClearCellsUpdateProperty =
        DependencyProperty.Register(nameof(ClearCellsUpdate), typeof(WorksheetClearCellsUpdate),
            typeof(SpreadsheetControlEx), new FrameworkPropertyMetadata(OnClearCellsUpdate));

    /// <summary>
    /// Each entry names one column and a row span. Its contents are emptied and its number format
    /// is reset to two decimal places, the same format UpdateBindings gives to bound price cells.
    /// </summary>
    private static void OnClearCellsUpdate(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is not SpreadsheetControlEx spreadsheet ||
            args.NewValue is not WorksheetClearCellsUpdate clearCellsUpdate)
            return;

        Worksheet worksheet = spreadsheet.Document.Worksheets.FirstOrDefault(w => w.Id == clearCellsUpdate.WorksheetId);

        if (worksheet is null)
            return;

        if (clearCellsUpdate.CellRangesToClear is null || !clearCellsUpdate.CellRangesToClear.Any())
            return;

        // Batches all the range clears into one document update. The early returns above keep it
        // paired with EndUpdate.
        spreadsheet.Document.BeginUpdate();

        foreach (ColumnCellRange cellRange in clearCellsUpdate.CellRangesToClear)
        {
            CellRange clearContentRange = worksheet.Range.FromLTRB(cellRange.ColumnIndex, cellRange.TopRowIndex, cellRange.ColumnIndex, cellRange.BottomRowIndex);
            Formatting formatting = clearContentRange.BeginUpdateFormatting();
            formatting.NumberFormat = "##.00";
            clearContentRange.ClearContents();
            clearContentRange.EndUpdateFormatting(formatting);
        }

        spreadsheet.Document.EndUpdate();
    }

    public WorksheetDataBindingsUpdate WorksheetBindingsUpdates
    {
        get => (WorksheetDataBindingsUpdate)GetValue(WorksheetBindingsUpdatesProperty);
        set => SetValue(WorksheetBindingsUpdatesProperty, value);
    }

    public static readonly DependencyProperty WorksheetBindingsUpdatesProperty =
        DependencyProperty.Register(nameof(WorksheetBindingsUpdates), typeof(WorksheetDataBindingsUpdate),
            typeof(SpreadsheetControlEx), new FrameworkPropertyMetadata(OnWorksheetBindingsUpdate));

    /// <summary>
    /// A Clear action affects every worksheet and ignores WorksheetId. Any other action changes
    /// only the sheet named by WorksheetId. Both run inside one document batch.
    /// </summary>
    private static void OnWorksheetBindingsUpdate(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        if (obj is not SpreadsheetControlEx spreadsheet ||
            args.NewValue is not WorksheetDataBindingsUpdate worksheetBindingsUpdate)
            return;

        spreadsheet.Document.BeginUpdate();

        if (worksheetBindingsUpdate.UpdateAction == WorksheetDataBindingsUpdateAction.Clear)
        {
            ClearBindings(spreadsheet);
        }
        else
        {
            UpdateBindings(spreadsheet, worksheetBindingsUpdate);
        }

        spreadsheet.Document.EndUpdate();
    }

    /// <summary>
    /// Every sheet loses all its data bindings and has its used range cleared. The shared
    /// dictionary is emptied in place, so the property keeps the same instance and raises no change
    /// notification.
    /// </summary>
    private static void ClearBindings(SpreadsheetControlEx spreadsheet)
    {
        foreach (var worksheet in spreadsheet.Document.Worksheets)
        {
            worksheet.DataBindings.Clear();
            worksheet.Clear(worksheet.GetUsedRange());
        }

        spreadsheet.WorksheetDataBindings?.Clear();
    }

    /// <summary>
    /// Removals run before creations, so a new binding can occupy cells just freed by a removed
    /// one. An unknown worksheet id makes the whole update a no-op, but the caller still closes its
    /// batch.
    /// </summary>
    private static void UpdateBindings(SpreadsheetControlEx spreadsheet, WorksheetDataBindingsUpdate worksheetBindingsUpdate)
    {
        Worksheet worksheet = spreadsheet.Document.Worksheets.FirstOrDefault(w => w.Id == worksheetBindingsUpdate.WorksheetId);

        if (worksheet is null)
            return;

        if (worksheetBindingsUpdate.BindingsToRemove is not null)
        {
            RemoveBindings(worksheet, worksheetBindingsUpdate.BindingsToRemove);
        }

        if (worksheetBindingsUpdate.BindingsToCreate is not null)
        {
            foreach ((CellPoint cellPoint, BindingList<PriceValue> priceValues) in worksheetBindingsUpdate
                         .BindingsToCreate)
            {
                // Binds the price list with its first item at cellPoint, filling downward one item
                // per row.
                worksheet.DataBindings.BindToDataSource(priceValues, cellPoint.RowIndex,
                    cellPoint.ColumnIndex);

                // The range covers one row per price value. For example, a start row of 3 with 5
                // values formats rows 3..7 of that column with two decimals.
                int bottomRowIndex = cellPoint.RowIndex + priceValues.Count - 1;

                CellRange cellRange = worksheet.Range.FromLTRB(cellPoint.ColumnIndex, cellPoint.RowIndex, cellPoint.ColumnIndex,
                    bottomRowIndex);

                Formatting formatting = cellRange.BeginUpdateFormatting();
                formatting.NumberFormat = "##.00";
                cellRange.EndUpdateFormatting(formatting);
            }
        }

        // Refreshes the dictionary entry for this sheet only after all removals and creations, so
        // the snapshot matches the final state.
        UpdateWorksheetDataBindings(spreadsheet, worksheet);
    }

    /// <summary>
    /// For each binding, the range is built from its coordinates first. The binding is then
    /// detached, and its cells are emptied so no stale prices remain.
    /// </summary>
    private static void RemoveBindings(Worksheet worksheet, List<WorksheetDataBinding> bindings)
    {
        foreach (WorksheetDataBinding binding in bindings)
        {
            CellRange range = worksheet.Range.FromLTRB(binding.Range.LeftColumnIndex, binding.Range.TopRowIndex,
                binding.Range.RightColumnIndex, binding.Range.BottomRowIndex);

            worksheet.DataBindings.Remove(binding);
            worksheet.ClearContents(range);
        }
    }

    /// <summary>
    /// Reuses the existing dictionary when there is one and replaces only this worksheet's entry.
    /// The dictionary is assigned back to the property, but assigning the same instance raises no
    /// change notification. Only the first call, which creates a new dictionary, is reported to
    /// bindings.
    /// </summary>
    private static void UpdateWorksheetDataBindings(SpreadsheetControlEx spreadsheetControlEx, Worksheet worksheet)
    {
        Dictionary<int, List<WorksheetDataBinding>> bindings = spreadsheetControlEx.WorksheetDataBindings ??
                                                               new Dictionary<int, List<WorksheetDataBinding>>();
        bindings[worksheet.Id] = worksheet.DataBindings?.ToList();
        spreadsheetControlEx.WorksheetDataBindings = bindings;
    }

    private void OnPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
        // Picks the insert customisations whose content is a bar button. They are keyed by name
        // below, and two with the same name would make ToDictionary throw.
        InsertAction[] insertActions = e.Customizations
            .Where(c => c is InsertAction action && action.Content is BarButtonItem).Cast<InsertAction>().ToArray();

        var insertActionDictionary = insertActions.ToDictionary(a => a.Name, a => (BarButtonItem)a.Content);

        // Leaves the menu unchanged when no Import button was supplied.
        if (!insertActionDictionary.TryGetValue("Import", out BarButtonItem importAction))
            return;

        // The command and its parameter are set every time the menu opens. The parameter therefore
        // carries the active sheet's id, its bindings and the selection as they were when the menu
        // was shown.
        importAction.Command = ImportPricesCommand;

        Worksheet activeWorksheet = Document.Worksheets.ActiveWorksheet;
        List<WorksheetDataBinding> worksheetDataBindings = activeWorksheet.DataBindings?.ToList();

        importAction.CommandParameter = new ImportPriceGridArgs(activeWorksheet.Id, worksheetDataBindings, Selection);
    }
}
