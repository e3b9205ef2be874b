/*
 * One live price cell in a row: the mid price with its display precision, staleness, tooltip and
 * price direction. The underlying price info sits behind a set/get pair that binding cannot see.
 */
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.DailyPricing.Models;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

public sealed class LivePriceCell : BindableBase
{
    private RowTenorType _rowTenorType;
    private LivePriceInfo _info;
    private PriceDirection _priceDirection;
    private double? _midPrice;
    private bool _isStale;
    private int _precision;
    private string _toolTip;

    public void SetPriceInfo(LivePriceInfo value)
    {
        _info = value;
    }

    public LivePriceInfo Info()
    {
        return _info;
    }

    /// <summary>
    /// Only the direction notifies on a real change. The price, precision, staleness and tooltip
    /// setters raise PropertyChanged on every assignment.
    /// </summary>
    public PriceDirection PriceDirection
    {
        get => _priceDirection;
        set
        {
            if (_priceDirection == value) return;

            _priceDirection = value; 
            RaisePropertyChanged();
        }
    }

    public RowTenorType RowTenorType
    {
        get => _rowTenorType;
        set
        {
            _rowTenorType = value; 
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Precision is stored as given, and nothing here rounds MidPrice to it.
    /// </summary>
    public int Precision
    {
        get => _precision;
        set
        {
            _precision = value;
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// A double, unlike the decimal manual price, so comparing the two needs an explicit
    /// conversion.
    /// </summary>
    public double? MidPrice
    {
        get => _midPrice;
        set
        {
            _midPrice = value;
            RaisePropertyChanged();
        }
    }

    public bool IsStale
    {
        get => _isStale;
        set
        {
            _isStale = value;
            RaisePropertyChanged();
        }
    }

    public string ToolTip
    {
        get => _toolTip;
        set
        {
            _toolTip = value;
            RaisePropertyChanged();
        }
    }
}
