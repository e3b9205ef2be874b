/*
 * Holds view state for an Efp band in the pricing grid: its curve group, error text, busy and
 * change flags, and an undo command. The band owns the controller passed to its constructor and
 * releases it once, through Dispose. The finalizer path marks the band disposed without touching
 * the controller.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.DataContracts.Curve;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

public sealed class EfpBand : BindableBase, IBandInfo
{
    /// <summary>
    /// Owned by this band and released only by Dispose(true). It may be null, which the
    /// null-conditional call in Dispose tolerates.
    /// </summary>
    private readonly IDisposable _controller;
    private CurveGroup _curveGroup;
    private bool _subscribeUpdates;
    private bool _hasErrors;
    private string _errorText;
    private bool _hasChanges;
    private DelegateCommand _undoCommand;
    private bool _isBusy;
    private bool _canUndoChanges;

    public EfpBand(IDisposable controller)
    {
        _controller = controller;
    }
    
    [ExcludeFromCodeCoverage]
    ~EfpBand()
    {
        Dispose(false);
    }

    public BandType BandType => BandType.EfpBand;

    public DelegateCommand UndoCommand
    {
        get => _undoCommand;
        set
        {
            _undoCommand = value;
            RaisePropertyChanged();
        }
    }

    public CurveGroup CurveGroup
    {
        get => _curveGroup;
        set
        {
            _curveGroup = value;
            RaisePropertyChanged();
        }
    }

    public bool HasErrors
    {
        get => _hasErrors;
        set
        {
            _hasErrors = value;
            RaisePropertyChanged();
        }
    }

    public string ErrorText
    {
        get => _errorText;
        set
        {
            _errorText = value;
            RaisePropertyChanged();
        }
    }

    public bool SubscribeUpdates
    {
        get => _subscribeUpdates;
        set
        {
            // This is the only setter in the band that skips unchanged values, so assigning the
            // current value again raises nothing.
            if (_subscribeUpdates == value) return;

            _subscribeUpdates = value;
            RaisePropertyChanged();
        }
    }

    public bool HasChanges
    {
        get => _hasChanges;
        set
        {
            _hasChanges = value;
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

    public bool CanUndoChanges
    {
        get => _canUndoChanges;
        set
        {
            _canUndoChanges = value; 
            RaisePropertyChanged();
        }
    }

    public void Dispose()
    {
        // Finalization is suppressed before cleanup runs, and the _disposed flag turns any second
        // Dispose call into a no-op.
        GC.SuppressFinalize(this);

        Dispose(true);
    }

    private bool _disposed;

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        
        // The controller is a managed object, so it is touched only on the explicit Dispose path
        // and never from the finalizer, where it may already have been finalized.
        if (disposing)
        {
            _controller?.Dispose();
        }

        _disposed = true;
    }
}
