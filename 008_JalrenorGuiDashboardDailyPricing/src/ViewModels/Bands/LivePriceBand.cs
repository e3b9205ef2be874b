/*
 * Holds view state for one live price band: the linked curve, its column, curve group, status
 * indicator, and the tradeable, publisher and sourcing flags that the grid binds to. Each flag
 * setter raises PropertyChanged only when the value actually changes. The price curve setting sits
 * behind a set/get method pair, so binding cannot see it and it never notifies. The band owns its
 * controller and disposes it at most once.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

public sealed class LivePriceBand : BindableBase, IToggleIsTradeable, INotifyPropertyChanged, IBandInfo
{
    private readonly IDisposable _controller;
    private ColumnInfo _columnInfo;
    private PriceCurveSetting _priceCurveSetting;
    private bool _subscribeLivePriceUpdates;
    private CurveGroup _curveGroup;
    private bool _currentUserIsPublisher;
    private bool _isTradeable;
    private bool _isExternallySourced;
    private bool _canEditIsTradeable;
    private ValidityIndicator _ragStatus;

    public LivePriceBand(IDisposable controller)
    {
        _controller = controller;
    }
    
    [ExcludeFromCodeCoverage]
    ~LivePriceBand()
    {
        Dispose(false);
    }

    public BandType BandType => BandType.LivePriceBand;

    /// <summary>
    /// Must be assigned before LinkedCurveId is read, because that getter dereferences it with no
    /// null check.
    /// </summary>
    public LinkedCurve LinkedCurve { get; set; }

    public ColumnInfo ColumnInfo
    {
        get => _columnInfo;
        set
        {
            _columnInfo = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// A plain method rather than a property, so storing a new setting raises no notification.
    /// Anything that shows the setting must re-read PriceCurveSetting() itself.
    /// </summary>
    public void SetPriceCurveSetting(PriceCurveSetting value)
    {
        _priceCurveSetting = value;
    }

    public PriceCurveSetting PriceCurveSetting()
    {
        return _priceCurveSetting;
    }

    /// <summary>
    /// Read from LinkedCurve each time and never cached. Replacing LinkedCurve raises no
    /// notification for this property.
    /// </summary>
    public int? LinkedCurveId => LinkedCurve.Id;

    public CurveGroup CurveGroup
    {
        get => _curveGroup;
        set
        {
            _curveGroup = value;
            RaisePropertyChanged();
        }
    }

    public ValidityIndicator RagStatus
    {
        get => _ragStatus;
        set
        {
            if (_ragStatus == value) return;

            _ragStatus = value; 
            RaisePropertyChanged();
        }
    }

    public bool CurrentUserIsPublisher
    {
        get => _currentUserIsPublisher;
        set
        {
            if (_currentUserIsPublisher == value) return;

            _currentUserIsPublisher = value; 
            RaisePropertyChanged();
        }
    }

    public bool IsTradeable
    {
        get => _isTradeable;
        set
        {
            if (_isTradeable == value) return;

            _isTradeable = value; 
            RaisePropertyChanged();
        }
    }

    public bool IsExternallySourced
    {
        get => _isExternallySourced;
        set
        {
            if (_isExternallySourced == value) return;

            _isExternallySourced = value; 
            RaisePropertyChanged();
        }
    }

    public bool CanEditIsTradeable
    {
        get => _canEditIsTradeable;
        set
        {
            if (_canEditIsTradeable == value) return;

            _canEditIsTradeable = value; 
            RaisePropertyChanged();
        }
    }

    public bool SubscribeLivePriceUpdates
    {
        get => _subscribeLivePriceUpdates;
        set
        {
            if (_subscribeLivePriceUpdates == value) return;

            _subscribeLivePriceUpdates = value;
            RaisePropertyChanged();
        }
    }

    public void Dispose()
    {
        // Cleanup runs first and finalization is suppressed afterwards. Repeat calls return early
        // on _disposed.
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private bool _disposed;

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        
        // Only the explicit Dispose path releases the controller. A finalizer call just marks the
        // band disposed.
        if (disposing)
        {
            _controller?.Dispose();
        } 

        _disposed = true;
    }
}
