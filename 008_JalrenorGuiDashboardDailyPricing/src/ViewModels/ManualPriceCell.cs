/*
 * Holds a row's manually entered mid price, its non-tradeable counterpart, and the flags around
 * it: validity, manual change, curve override change, selection, tradeable and publisher editor.
 * Every setter except IsBusy raises PropertyChanged only when the value differs. The row model is
 * attached with SetModel and read with Model(), without notification.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

public class ManualPriceCell : BindableBase
{
    private bool _isPublisherEditor;
    private decimal? _midPrice;
    private decimal? _midPriceNonTradeable;
    private bool _hasManualChange;
    private bool _curveOverridesChanged;
    private bool _isValid;
    /// <summary>
    /// Not created here: it is set through SetModel and stays null until then, and Model() returns
    /// it as is.
    /// </summary>
    private DailyPriceRow _dailyPriceRow;
    private bool _isSelected;
    private bool _isTradeable;
    private bool _isBusy;

    public void SetModel(DailyPriceRow value)
    {
        _dailyPriceRow = value;
    }

    public DailyPriceRow Model()
    {
        return _dailyPriceRow;
    }

    public bool IsSelected
    {
        get => _isSelected;
        set
        {
            if (_isSelected == value) return;
            _isSelected = value;
            RaisePropertyChanged();
        }
    }

    public decimal? MidPrice
    {
        get => _midPrice;
        set
        {
            // Lifted decimal equality applies here. Null against null counts as equal and skips,
            // null against a number differs and notifies, and 1.0m equals 1.00m, so changing only
            // the scale keeps the old instance and raises nothing.
            if (_midPrice == value)
            {
                return;
            }

            _midPrice = value; 
            RaisePropertyChanged();
        }
    }

    public decimal? MidPriceNonTradeable
    {
        get => _midPriceNonTradeable;
        set
        {
            // Uses the same comparison as MidPrice. The two prices are independent, and setting
            // one never touches the other.
            if (_midPriceNonTradeable == value)
            {
                return;
            }

            _midPriceNonTradeable = value; 
            RaisePropertyChanged();
        }
    }

    public bool CurveOverridesChanged
    {
        get => _curveOverridesChanged;
        set
        {
            if (_curveOverridesChanged == value) return;

            _curveOverridesChanged = value; 
            RaisePropertyChanged();
        }
    }

    public bool HasManualChange
    {
        get => _hasManualChange;
        set
        {
            if (_hasManualChange == value) return;

            _hasManualChange = value; 
            RaisePropertyChanged();
        }
    }

    public bool IsValid
    {
        get => _isValid;
        set
        {
            if (_isValid == value) return;

            _isValid = value; 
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
    
    /// <summary>
    /// Notifies on every assignment, so setting busy to true twice raises PropertyChanged twice.
    /// </summary>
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
