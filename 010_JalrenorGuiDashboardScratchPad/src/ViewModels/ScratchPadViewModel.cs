/*
 * Holds the bindable state behind the spreadsheet view: the document source path, the spreadsheet
 * object, an enabled flag, the data bindings map, and update objects for bindings, tenors, headers
 * and cleared cells. It also exposes commands for the view's editing events; these have public
 * setters and stay null until something assigns them. Every property setter stores the value and
 * then raises PropertyChanged named after the property, with no equality check, so assigning the
 * same value again still notifies.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.ViewModels;

public class ScratchPadViewModel : BindableBase
{
    private string _documentSourcePath;
    /// <summary>
    /// Typed as object, so consumers must cast it to use it.
    /// </summary>
    private object _spreadsheet;
    private WorksheetDataBindingsUpdate _worksheetDataBindingsUpdate;
    private WorksheetTenorsUpdate _worksheetTenorsUpdate;
    private WorksheetHeadersUpdate _worksheetHeadersUpdate;
    private WorksheetClearCellsUpdate _worksheetClearCellsUpdate;
    /// <summary>
    /// Grouped by an int key, with one list of data bindings per key.
    /// </summary>
    private Dictionary<int, List<WorksheetDataBinding>> _worksheetDataBindings;
    private bool _isEnabled;

    public string DocumentSourcePath
    {
        get => _documentSourcePath;
        set
        {
            _documentSourcePath = value;
            RaisePropertyChanged();
        }
    }

    public object Spreadsheet
    {
        get => _spreadsheet;
        set
        {
            _spreadsheet = value;
            RaisePropertyChanged();
        }
    }

    public DelegateCommand<CellEndEditArgs> CellValueChangedCommand { get; set; }

    public DelegateCommand<object> OnLoadedCommand { get; set; }
    public DelegateCommand<ImportPriceGridArgs> ImportPriceGridCommand { get; set; }
    public DelegateCommand<ClearContentsArgs> ClearContentsCommand { get; set; }
    public DelegateCommand<CopyPasteArgs> CopyPasteCommand { get; set; }
    public DelegateCommand<DragFillRangeArgs> DragFillRangeCommand { get; set; }
    public DelegateCommand<InsertColumnsArgs> InsertColumnsCommand { get; set; }
    public DelegateCommand<PreRemoveColumnsArgs> PreRemoveColumnsCommand { get; set; }
    public DelegateCommand<PostRemoveColumnsArgs> PostRemoveColumnsCommand { get; set; }
    public DelegateCommand<InsertRowsArgs> InsertRowsCommand { get; set; }
    public DelegateCommand<RemoveRowsArgs> RemoveRowsCommand { get; set; }
    public DelegateCommand<object> RemoveWorksheetCommand { get; set; }

    /// <summary>
    /// Listeners are notified only when a new update object is set; changes inside the current
    /// object raise nothing from this view model.
    /// </summary>
    public WorksheetDataBindingsUpdate WorksheetDataBindingsUpdate
    {
        get => _worksheetDataBindingsUpdate;
        set
        {
            _worksheetDataBindingsUpdate = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Adding or removing entries in the existing dictionary raises no notification; only assigning
    /// a dictionary does, even the same instance.
    /// </summary>
    public Dictionary<int, List<WorksheetDataBinding>> WorksheetDataBindings
    {
        get => _worksheetDataBindings;
        set
        {
            _worksheetDataBindings = value;
            RaisePropertyChanged();
        }
    }

    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            RaisePropertyChanged();
        }
    }

    public WorksheetTenorsUpdate WorksheetTenorsUpdate
    {
        get => _worksheetTenorsUpdate;
        set
        {
            _worksheetTenorsUpdate = value;
            RaisePropertyChanged();
        }
    }

    public WorksheetHeadersUpdate WorksheetHeadersUpdate
    {
        get => _worksheetHeadersUpdate;

        set
        {
            _worksheetHeadersUpdate = value;
            RaisePropertyChanged();
        }
    }

    public WorksheetClearCellsUpdate WorksheetClearCellsUpdate
    {
        get => _worksheetClearCellsUpdate;
        set
        {
            _worksheetClearCellsUpdate = value;
            RaisePropertyChanged();
        }
    }
}
