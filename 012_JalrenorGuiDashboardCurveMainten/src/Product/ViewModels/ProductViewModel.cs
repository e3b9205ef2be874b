/*
 * Holds the editable fields of one product, each nullable so an empty input can be told apart from
 * zero or a chosen value. Every setter stores the value and raises PropertyChanged
 * unconditionally, with no checks of its own. Through DialogViewModelBase it also carries a
 * per-property error dictionary and INotifyDataErrorInfo, which makes it usable as the view model
 * type of ValidationService, where errors are written from outside.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

public class ProductViewModel : DialogViewModelBase
{
    private string? _name;
    private string? _description;
    private UnitOfMeasure? _unitOfMeasure;
    private CurveGroupItem? _curveGroup;
    /// <summary>
    /// LotSize, PriceStep, Precision and CurrencyDenominationFactor are int?, so a null left here
    /// is not a boxed int and PositiveIntegerValidationRule would reject it, as it does zero or
    /// negatives.
    /// </summary>
    private int? _lotSize;
    private int? _priceStep;
    private int? _precision;
    private CurrencyCodeItem? _currencyCode;
    private int? _currencyDenominationFactor;
    private UnitOfMeasure? _densityUnitOfMeasure;
    /// <summary>
    /// The only double field, so it alone can hold fractions such as 0.85;
    /// PositiveIntegerValidationRule would reject any value here because a boxed double is not an
    /// int.
    /// </summary>
    private double? _densityFactor;
    private PricingTenorGroupType? _pricingTenorGroup;

    public string? Name
    {
        get => _name;
        set
        {
            // No trimming or empty-string check happens here; whitespace and empty names are
            // stored as given.
            _name = value;
            RaisePropertyChanged(nameof(Name));
        }
    }

    public string? Description
    {
        get => _description;

        set
        {
            _description = value;
            RaisePropertyChanged(nameof(Description));
        }
    }

    public UnitOfMeasure? UnitOfMeasure
    {
        get => _unitOfMeasure;

        set
        {
            _unitOfMeasure = value;
            RaisePropertyChanged(nameof(UnitOfMeasure));
        }
    }

    public CurveGroupItem? CurveGroup
    {
        get => _curveGroup;

        set
        {
            _curveGroup = value;
            RaisePropertyChanged(nameof(CurveGroup));
        }
    }

    public int? LotSize
    {
        get => _lotSize;

        set
        {
            _lotSize = value;
            RaisePropertyChanged(nameof(LotSize));
        }
    }
    
    public int? PriceStep
    {
        get => _priceStep;

        set
        {
            _priceStep = value;
            RaisePropertyChanged(nameof(PriceStep));
        }
    }

    public int? Precision
    {
        get => _precision;

        set
        {
            _precision = value;
            RaisePropertyChanged(nameof(Precision));
        }
    }

    public CurrencyCodeItem? CurrencyCode
    {
        get => _currencyCode;

        set
        {
            _currencyCode = value;
            RaisePropertyChanged(nameof(CurrencyCode));
        }
    }

    public int? CurrencyDenominationFactor
    {
        get => _currencyDenominationFactor;

        set
        {
            _currencyDenominationFactor = value;
            RaisePropertyChanged(nameof(CurrencyDenominationFactor));
        }
    }

    public UnitOfMeasure? DensityUnitOfMeasure
    {
        get => _densityUnitOfMeasure;

        set
        {
            _densityUnitOfMeasure = value;
            RaisePropertyChanged(nameof(DensityUnitOfMeasure));
        }
    }

    public double? DensityFactor
    {
        get => _densityFactor;

        set
        {
            _densityFactor = value;
            RaisePropertyChanged(nameof(DensityFactor));
        }
    }

    public PricingTenorGroupType? PricingTenorGroup
    {
        get => _pricingTenorGroup;

        set
        {
            _pricingTenorGroup = value;
            RaisePropertyChanged(nameof(PricingTenorGroup));
        }
    }
}
