/*
 * Top-level view model for the daily pricing grid. It holds the row collection, band headers,
 * selected row, busy state and publisher flags, plus the commands behind grid actions such as
 * adding rows, pasting prices, and setting or clearing Efp and margin dependencies. The class
 * defines no behaviour itself: each command is a settable slot that it never fills, and every
 * setter except GridLoaded's just stores the value and notifies.
 */
using System.Collections.ObjectModel;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

public class DailyPricingViewModel : BindableBase
{
    private ReadOnlyObservableCollection<DailyPriceRowViewModel> _dailyPriceRows;
    private ObservableCollection<BandHeader> _bandHeaders;
    private DailyPriceRowViewModel _selectedRow;
    private IList<string> _nodeExpansionKeys;
    private DelegateCommand<object> _pastePricesCommand;
    private string _curveName;
    private bool _isPublisher;
    private bool _isPublisherEditor;
    private bool _isBusy;
    private string _busyText;
    private bool _gridLoaded;
    private bool _expandAllNodes;

    /// <summary>
    /// These command properties raise no PropertyChanged, so they must be assigned before the view
    /// binds. A later assignment is not picked up by existing bindings.
    /// </summary>
    public DelegateCommand AddRowsCommand { get; set; }

    public DelegateCommand<IList<DailyPriceRowViewModel>> SetSelectedRowCommand { get; set; }

    public DelegateCommand SetEfpParentCommand { get; set; }

    public DelegateCommand SetEfpChildrenCommand { get; set; }

    public DelegateCommand SetEfpChildrenBelowParentCommand { get; set; }

    public DelegateCommand ClearEfpDependenciesCommand { get; set; }

    public DelegateCommand SetMarginParentCommand { get; set; }

    public DelegateCommand SetMarginChildrenCommand { get; set; }

    public DelegateCommand SetMarginChildrenBelowParentCommand { get; set; }

    public DelegateCommand ClearMarginDependenciesCommand { get; set; }

    public DelegateCommand ClearPremiumsCommand { get; set; }

    /// <summary>
    /// Unlike the commands above, PastePricesCommand notifies on assignment, so it can be set or
    /// replaced after binding.
    /// </summary>
    public DelegateCommand<object> PastePricesCommand
    {
        get => _pastePricesCommand;
        set
        {
            _pastePricesCommand = value; 
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Read-only to consumers: rows cannot be added or removed through this collection, which only
    /// reflects its wrapped source. Assigning a new collection swaps the whole set and notifies.
    /// </summary>
    public ReadOnlyObservableCollection<DailyPriceRowViewModel> DailyPriceRows
    {
        get => _dailyPriceRows;
        set
        {
            _dailyPriceRows = value; 
            RaisePropertyChanged();
        }
    }

    public ObservableCollection<BandHeader> BandHeaders
    {
        get => _bandHeaders;
        set
        {
            _bandHeaders = value; 
            RaisePropertyChanged();
        }
    }

    public DailyPriceRowViewModel SelectedRow
    {
        get => _selectedRow;
        set
        {
            _selectedRow = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Assigning a new list notifies, but edits made to the existing IList are not observed through
    /// this property.
    /// </summary>
    public IList<string> NodeExpansionKeys
    {
        get => _nodeExpansionKeys;
        set
        {
            _nodeExpansionKeys = value;
            RaisePropertyChanged();
        }
    }

    public string CurveName
    {
        get => _curveName;
        set
        {
            _curveName = value;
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

    public string BusyText
    {
        get => _busyText;
        set
        {
            _busyText = value;
            RaisePropertyChanged();
        }
    }

    public bool IsPublisher
    {
        get => _isPublisher;
        set
        {
            _isPublisher = value;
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

    /// <summary>
    /// Skips notification when unchanged, so setting it to true several times raises
    /// PropertyChanged only once.
    /// </summary>
    public bool GridLoaded
    {
        get => _gridLoaded;
        set
        {
            if (_gridLoaded == value) return;

            _gridLoaded = value;
            RaisePropertyChanged();
        }
    }

    public bool ExpandAllNodes
    {
        get => _expandAllNodes;
        set
        {
            _expandAllNodes = value;
            RaisePropertyChanged();
        }
    }
}
