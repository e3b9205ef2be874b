/*
 * Holds the editable Efp month and value for one row, with backup copies, edit permissions,
 * validation flags and messages, and the grouping state used to draw parent and child cells. It
 * computes nothing itself: validity, error, change and grouping values are assigned to it and are
 * only stored and announced here. The row model is attached through SetModel and read back through
 * Model(), and neither call notifies.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

public class EfpNarrativeViewModel : BindableBase, IGroupedCell
{
    /// <summary>
    /// The EfpMonthItem setter does not check that the chosen item is in this list. Replacing the
    /// list also does not clear the current selection.
    /// </summary>
    private IList<EfpMonthItem> _efpMonthItems;
    private EfpMonthItem _efpMonthItem;
    private decimal? _efpValue;
    private MonthlyTenor? _efpMonthBackup;
    private decimal? _efpValueBackup;
    private bool _isPublisherEditor;
    private bool _canEditEfpMonth;
    private bool _canEditEfpValue;
    private bool _hasChanged;
    private bool _isMonthValid;
    private bool _isValueValid;
    private string _monthError;
    private string _valueError;
    private bool _isSelected;
    private bool _isParent;
    private bool _isChild;
    private bool _showBackupValues;
    private bool _isBusy;
    private GroupedCellBorderType _cellBorderType;
    private DailyPriceRow _dailyPriceRow;

    /// <summary>
    /// Stores the row model without raising PropertyChanged, so bindings never see it. Callers read
    /// it back through Model().
    /// </summary>
    public void SetModel(DailyPriceRow value)
    {
        _dailyPriceRow = value;
    }

    public DailyPriceRow Model()
    {
        return _dailyPriceRow;
    }

    public IList<EfpMonthItem> EfpMonthItems
    {
        get => _efpMonthItems;
        set
        {
            _efpMonthItems = value; 
            RaisePropertyChanged();
        }
    }

    public EfpMonthItem EfpMonthItem
    {
        get => _efpMonthItem;
        set
        {
            _efpMonthItem = value; 
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Always notifies, even when the same amount or null is assigned again.
    /// </summary>
    public decimal? EfpValue
    {
        get => _efpValue;
        set
        {
            _efpValue = value;
            RaisePropertyChanged();
        }
    }

    public MonthlyTenor? EfpMonthBackup
    {
        get => _efpMonthBackup;
        set
        {
            _efpMonthBackup = value;
            RaisePropertyChanged();
        }
    }

    public decimal? EfpValueBackup
    {
        get => _efpValueBackup;
        set
        {
            _efpValueBackup = value; 
            RaisePropertyChanged();
        }
    }

    public bool CanEditEfpMonth
    {
        get => _canEditEfpMonth;
        set
        {
            _canEditEfpMonth = value; 
            RaisePropertyChanged();
        }
    }

    public bool CanEditEfpValue
    {
        get => _canEditEfpValue;
        set
        {
            _canEditEfpValue = value; 
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// This flag and the two validity flags below notify only on a real change, so reassigning the
    /// same result raises nothing.
    /// </summary>
    public bool HasChanged
    {
        get => _hasChanged;
        set
        {
            if (_hasChanged == value) return;

            _hasChanged = value;
            RaisePropertyChanged();
        }
    }

    public bool IsMonthValid
    {
        get => _isMonthValid;
        set
        {
            if (_isMonthValid == value) return;

            _isMonthValid = value; 
            RaisePropertyChanged();
        }
    }

    public bool IsValueValid
    {
        get => _isValueValid;
        set
        {
            if (_isValueValid == value) return;

            _isValueValid = value; 
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// MonthError and ValueError are free text, set independently of IsMonthValid and IsValueValid.
    /// Nothing here keeps a message in step with its flag.
    /// </summary>
    public string MonthError
    {
        get => _monthError;
        set
        {
            _monthError = value;
            RaisePropertyChanged();
        }
    }

    public string ValueError
    {
        get => _valueError;
        set
        {
            _valueError = value;
            RaisePropertyChanged();
        }
    }

    public bool IsPublisherEditor
    {
        get => _isPublisherEditor;
        set
        {
            _isPublisherEditor = value; 
            RaisePropertyChanged();
        }
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            _isSelected = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// IsParent and IsChild are separate flags with no mutual check, so both or neither can be set.
    /// CellBorderType is assigned likewise, not derived from them.
    /// </summary>
    public bool IsParent
    {
        get => _isParent;
        set
        {
            _isParent = value;
            RaisePropertyChanged();
        }
    }

    public bool IsChild
    {
        get => _isChild;
        set
        {
            _isChild = value;
            RaisePropertyChanged();
        }
    }

    public GroupedCellBorderType CellBorderType
    {
        get => _cellBorderType;
        set
        {
            _cellBorderType = value; 
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Only a switch: setting it changes neither the backup fields nor the current Efp values.
    /// </summary>
    public bool ShowBackupValues
    {
        get => _showBackupValues;
        set
        {
            _showBackupValues = value;
            RaisePropertyChanged();
        }
    }
    
    public bool IsBusy
    {
        get => _isBusy;
        set
        {
            _isBusy = value;
            RaisePropertyChanged();
        }
    }
}
