/*
 * Represents one tenor row of the daily pricing grid. It owns a private DailyPriceRow model,
 * created once and exposed through Model(). It also holds a manual price cell, an Efp narrative
 * and a tenor premium view model, all built in the constructor and fixed for the row's life.
 * TenorIdentifier and ParentTenorIdentifier carry the row's own identifier and its parent's. The
 * row owns a controller that Dispose releases once.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

public sealed class DailyPriceRowViewModel : BindableBase, ITenorNode, IDataSourceItem
{
    private readonly IDisposable _controller;
    /// <summary>
    /// Created eagerly and readonly, so Model() never returns null and always returns the same
    /// instance for this row.
    /// </summary>
    private readonly DailyPriceRow _dailyPriceRow = new();
    private ObservableCollection<LivePriceCell> _livePrices;
    private bool _isExtended;
    private bool _isNewRow;
    private bool _disposed;
    private bool _isWeeklyTenor;
    private bool _isBusinessDay;
    private bool _isPublisherEditor;
    private bool _showIsTradeable;
    private RowTenorType _rowTenorType;
    private string _tenorIdentifier;
    private string _parentTenorIdentifier;
    private bool _subscribeManualCurveUpdates;
    private bool _subscribeTenorPremiumUpdates;

    /// <summary>
    /// The three child view models are built here and have no setters, so bindings to them never
    /// see a replacement. Of the row's cell collections, only LivePrices can be swapped, and then
    /// only as a whole collection.
    /// </summary>
    public DailyPriceRowViewModel(IDisposable controller)
    {
        _controller = controller;
        ManualPriceCell = new ManualPriceCell();
        EfpNarrative = new EfpNarrativeViewModel();
        TenorPremium = new TenorPremiumViewModel();
    }

    [ExcludeFromCodeCoverage]
    ~DailyPriceRowViewModel()
    {
        Dispose(false);
    }

    public DailyPriceRow Model()
    {
        return _dailyPriceRow;
    }

    /// <summary>
    /// DailyTenor and TenorDisplay are plain auto-properties without change notification, so the
    /// view sees only the values present when it binds.
    /// </summary>
    public DailyTenor DailyTenor { get; set; }

    public string TenorDisplay { get; set; }

    public RowTenorType RowTenorType
    {
        get => _rowTenorType;
        set
        {
            _rowTenorType = value; 
            RaisePropertyChanged();
        }
    }
    
    public bool IsWeeklyTenor
    {
        get => _isWeeklyTenor;
        set
        {
            _isWeeklyTenor = value;
            RaisePropertyChanged();
        }
    }

    public string TenorIdentifier
    {
        get => _tenorIdentifier;
        set
        {
            _tenorIdentifier = value;
            RaisePropertyChanged();
        }
    }

    public string ParentTenorIdentifier
    {
        get => _parentTenorIdentifier;
        set
        {
            _parentTenorIdentifier = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// The next three setters skip notification when the value is unchanged. The row's other
    /// setters raise PropertyChanged on every assignment, even of the same value.
    /// </summary>
    public bool IsBusinessDay
    {
        get => _isBusinessDay;
        set
        {
            if (_isBusinessDay == value) return;
            
            _isBusinessDay = value;
            RaisePropertyChanged();
        }
    }

    public bool IsPublisherEditor
    {
        get => _isPublisherEditor;
        set
        {
            if (_isPublisherEditor == value) return;
            
            _isPublisherEditor = value;
            RaisePropertyChanged();
        }
    }

    public bool ShowIsTradeable
    {
        get => _showIsTradeable;
        set
        {
            if (_showIsTradeable == value) return;

            _showIsTradeable = value;
            RaisePropertyChanged();
        }
    }

    public ManualPriceCell ManualPriceCell { get; }

    public EfpNarrativeViewModel EfpNarrative { get; }

    public TenorPremiumViewModel TenorPremium { get; }

    /// <summary>
    /// Replacing the collection notifies. Additions and removals inside it are reported by the
    /// ObservableCollection itself, and cell value changes by each cell's own notifications.
    /// </summary>
    public ObservableCollection<LivePriceCell> LivePrices
    {
        get => _livePrices;
        set
        {
            _livePrices = value; 
            RaisePropertyChanged();
        }
    }

    public bool IsNewRow
    {
        get => _isNewRow;
        set
        {
            _isNewRow = value;
            RaisePropertyChanged();
        }
    }

    public bool IsExtended
    {
        get => _isExtended;
        set
        {
            _isExtended = value;
            RaisePropertyChanged();
        }
    }

    public bool SubscribeManualCurveUpdates
    {
        get => _subscribeManualCurveUpdates;
        set
        {
            _subscribeManualCurveUpdates = value;
            RaisePropertyChanged();
        }
    }

    public bool SubscribeTenorPremiumUpdates
    {
        get => _subscribeTenorPremiumUpdates;
        set
        {
            _subscribeTenorPremiumUpdates = value;
            RaisePropertyChanged();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// This overload is public, so it can be called directly. Calling it with false only sets
    /// _disposed, and any later Dispose() then returns early without releasing the controller.
    /// </summary>
    public void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _controller?.Dispose();
        }

        _disposed = true;
    }
}
