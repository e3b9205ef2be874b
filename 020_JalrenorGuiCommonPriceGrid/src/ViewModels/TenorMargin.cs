/*
 * Holds the bindable state of one margin side: its EditablePrice in Margin, plus tenor type,
 * precision and status flags.
 */
using Prism.Mvvm;

namespace Jalrenor.Gui.Common.PriceGrid.ViewModels;

/// <summary>
/// One side (bid or ask) of a tenor premium cell.
/// </summary>
public class TenorMargin : BindableBase
{
    private RowTenorType _tenorType;
    private int _precision;
    private bool _isBusy;
    private bool _hasLivePrice;
    private bool _isSelected;
    private bool _hasChanged;

    /// <summary>
    /// Created once and never replaced, so bindings to Margin's own properties stay valid; Margin's
    /// setters raise only on a real change.
    /// </summary>
    public EditablePrice Margin { get; } = new();

    public RowTenorType TenorType
    {
        get => _tenorType;
        // Unlike Margin, every setter in this class raises PropertyChanged on each set, even when
        // the value is unchanged.
        set
        {
            _tenorType = value;
            RaisePropertyChanged();
        }
    }

    public int Precision
    {
        get => _precision;
        set
        {
            _precision = value;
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

    public bool HasLivePrice
    {
        get => _hasLivePrice;
        set
        {
            _hasLivePrice = value;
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

    public bool HasChanged
    {
        get => _hasChanged;
        set
        {
            _hasChanged = value;
            RaisePropertyChanged();
        }
    }
}
