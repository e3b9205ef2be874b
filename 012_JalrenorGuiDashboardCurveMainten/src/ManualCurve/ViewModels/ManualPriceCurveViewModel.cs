/*
 * Holds the editable fields of one manual price curve: name and description, curve type, product
 * and region, values from the product in the Dsx fields, override values, daily auto-activation
 * and deactivation times with a holiday calendar, and an external source mapping. Each setter
 * stores its value and then notifies. The only setter that updates another property is
 * AutoActivationHolidayCalendar, which also sets the calendar id, so the id and the calendar
 * object stay in step when the calendar is assigned. Nothing here picks between a Dsx value and
 * its override.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels
{
    public class ManualPriceCurveViewModel : DialogViewModelBase
    {
        private string? _name;
        private string? _description;
        private CurveType? _curveType;
        private ProductDefinitionItem? _productDefinition;
        private CurveRegion? _curveRegion;
        /// <summary>
        /// The Dsx unit and lot size sit beside the override unit and lot size; both are kept, and
        /// this class applies no rule about which one wins.
        /// </summary>
        private UnitOfMeasure? _dsxUnitOfMeasure;
        private int? _maxPeriodCount;
        private bool _includePremiums;
        private int? _dsxLotSize;
        private UnitOfMeasure? _overrideUnitOfMeasure;
        private int? _overrideLotSize;
        private CurrencyCodeItem? _overrideCurrencyCode;
        private int? _overrideCurrencyDenominationFactor;
        private UnitOfMeasure? _overrideDensityUnitOfVolume;
        private double? _overrideDensityFactor;
        /// <summary>
        /// TimeOnly holds a time of day with no date, so these are daily times; null means no time
        /// has been set.
        /// </summary>
        private TimeOnly? _autoActivationTime;
        private TimeOnly? _autoDeactivationTime;
        /// <summary>
        /// The id has its own field, so after the id is set on its own it can hold a value while
        /// _autoActivationHolidayCalendar is still null.
        /// </summary>
        private int? _autoActivationHolidayCalendarId;
        private Calendar? _autoActivationHolidayCalendar;
        private ExternalSource? _externalSource;
        private string? _externalCurveMapReference;

        public string? Name 
        { 
            get => _name;
            set
            {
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

        public CurveType? CurveType
        {
            get => _curveType;
            set
            {
                _curveType = value;
                RaisePropertyChanged(nameof(CurveType));
            }
        }

        public ProductDefinitionItem? ProductDefinition
        {
            get => _productDefinition;
            set
            {
                _productDefinition = value;
                RaisePropertyChanged(nameof(ProductDefinition));
            }
        }

        public CurveRegion? CurveRegion
        {
            get => _curveRegion;
            set
            {
                _curveRegion = value;
                RaisePropertyChanged(nameof(CurveRegion));
            }
        }

        public UnitOfMeasure? DsxUnitOfMeasure
        {
            get => _dsxUnitOfMeasure;
            set
            {
                _dsxUnitOfMeasure = value;
                RaisePropertyChanged(nameof(DsxUnitOfMeasure));
            }
        }

        public int? MaxPeriodCount
        {
            get => _maxPeriodCount;
            set
            {
                _maxPeriodCount = value;
                RaisePropertyChanged(nameof(MaxPeriodCount));
            }
        }

        public bool IncludePremiums
        {
            get => _includePremiums;
            set
            {
                _includePremiums = value;
                RaisePropertyChanged(nameof(IncludePremiums));
            }
        }

        public int? DsxLotSize
        {
            get => _dsxLotSize;
            set
            {
                _dsxLotSize = value;
                RaisePropertyChanged(nameof(DsxLotSize));
            }
        }

        public UnitOfMeasure? OverrideUnitOfMeasure
        {
            get => _overrideUnitOfMeasure;
            set 
            {
                _overrideUnitOfMeasure = value;
                RaisePropertyChanged(nameof(OverrideUnitOfMeasure));
            }
        }

        public int? OverrideLotSize
        {
            get => _overrideLotSize;
            set
            {
                _overrideLotSize = value;
                RaisePropertyChanged(nameof(OverrideLotSize));
            }
        }

        public CurrencyCodeItem? OverrideCurrencyCode
        {
            get => _overrideCurrencyCode;
            set
            {
                _overrideCurrencyCode = value;
                RaisePropertyChanged(nameof(OverrideCurrencyCode));
            }
        }

        public int? OverrideCurrencyDenominationFactor
        {
            get => _overrideCurrencyDenominationFactor;
            set
            {
                _overrideCurrencyDenominationFactor = value;
                RaisePropertyChanged(nameof(OverrideCurrencyDenominationFactor));
            }
        }

        public UnitOfMeasure? OverrideDensityUnitOfVolume
        {
            get => _overrideDensityUnitOfVolume;
            set
            {
                _overrideDensityUnitOfVolume = value;
                RaisePropertyChanged(nameof(OverrideDensityUnitOfVolume));
            }
        }

        public double? OverrideDensityFactor
        {
            get => _overrideDensityFactor;
            set
            {
                _overrideDensityFactor = value;
                RaisePropertyChanged(nameof(OverrideDensityFactor));
            }
        }

        public TimeOnly? AutoActivationTime
        {
            get => _autoActivationTime;
            set
            {
                _autoActivationTime = value;
                RaisePropertyChanged(nameof(AutoActivationTime));
            }
        }

        public TimeOnly? AutoDeactivationTime
        {
            get => _autoDeactivationTime;
            set
            {
                _autoDeactivationTime = value;
                RaisePropertyChanged(nameof(AutoDeactivationTime));
            }
        }

        /// <summary>
        /// Can be set on its own without updating AutoActivationHolidayCalendar, as loading a curve
        /// does; the change comparers read this id.
        /// </summary>
        public int? AutoActivationHolidayCalendarId
        {
            get => _autoActivationHolidayCalendarId;
            set
            {
                _autoActivationHolidayCalendarId = value;
                RaisePropertyChanged(nameof(AutoActivationHolidayCalendarId));
            }
        }

        public Calendar? AutoActivationHolidayCalendar
        {
            get => _autoActivationHolidayCalendar;
            set
            {
                _autoActivationHolidayCalendar = value;
                // value?.Id gives null when the calendar is cleared, so this setter never leaves
                // an old id behind; the id raises its own change event before this property raises
                // its event.
                AutoActivationHolidayCalendarId = value?.Id;
                RaisePropertyChanged(nameof(AutoActivationHolidayCalendar));
            }
        }

        /// <summary>
        /// The source and the map reference are stored independently, and setting one does not
        /// clear or check the other.
        /// </summary>
        public ExternalSource? ExternalSource
        { 
            get => _externalSource;
            set
            {
                _externalSource = value;
                RaisePropertyChanged(nameof(ExternalSource));
            }
        }

        public string? ExternalCurveMapReference 
        {
            get => _externalCurveMapReference;
            set 
            {
                _externalCurveMapReference = value;
                RaisePropertyChanged(nameof(ExternalCurveMapReference));
            }
        }
    }
}
