/*
 * Carries the editable fields of one price curve: identity (name, description, type, product,
 * region), DsxUnitOfMeasure and DsxLotSize, the period limit and the premiums switch, override
 * values for unit, lot size, currency, denomination factor and density, and the external source
 * mapping. Each property stores its value and raises a change notification through the base class,
 * with no validation and no derived state. The override values are nullable, and null means not
 * set; PriceCurveOptionalFieldsService writes null into them when the matching Apply flag turns
 * false.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels
{
    public class PriceCurveViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Every field starts at its default, which is null for the nullable ones and false for
        /// _includePremiums, so a fresh instance is an empty curve.
        /// </summary>
        private string? _name;
        private string? _description;
        private CurveType? _curveType;
        private ProductDefinitionItem? _productDefinition;
        private CurveRegion? _curveRegion;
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
        private ExternalSource? _externalSource;
        private string? _externalCurveMapReference;

        public string? Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged();
            }
        }

        public string? Description
        {
            get => _description;
            set
            {
                _description = value;
                RaisePropertyChanged();
            }
        }

        public CurveType? CurveType
        {
            get => _curveType;
            set
            {
                _curveType = value;
                RaisePropertyChanged();
            }
        }

        public ProductDefinitionItem? ProductDefinition
        {
            get => _productDefinition;
            set
            {
                _productDefinition = value;
                RaisePropertyChanged();
            }
        }

        public CurveRegion? CurveRegion
        {
            get => _curveRegion;
            set
            {
                _curveRegion = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Separate from OverrideUnitOfMeasure; the optional-field service clears only the override
        /// and never touches this value.
        /// </summary>
        public UnitOfMeasure? DsxUnitOfMeasure
        {
            get => _dsxUnitOfMeasure;
            set
            {
                _dsxUnitOfMeasure = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Null when not set; the optional-field service writes null here when ApplyMaxPeriodCount
        /// turns false, so readers must handle null.
        /// </summary>
        public int? MaxPeriodCount
        {
            get => _maxPeriodCount;
            set
            {
                _maxPeriodCount = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Non-nullable, so unlike the optional values it has no not-set state, and no flag clears
        /// it.
        /// </summary>
        public bool IncludePremiums
        {
            get => _includePremiums;
            set
            {
                _includePremiums = value;
                RaisePropertyChanged();
            }
        }

        public int? DsxLotSize
        {
            get => _dsxLotSize;
            set
            {
                _dsxLotSize = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each override pairs with an Apply flag in ManualCurveOptionalFlags, but the link exists
        /// only in the optional-field service. A value set here while its flag is already false
        /// stays until that flag changes to false again.
        /// </summary>
        public UnitOfMeasure? OverrideUnitOfMeasure
        {
            get => _overrideUnitOfMeasure;
            set
            {
                _overrideUnitOfMeasure = value;
                RaisePropertyChanged();
            }
        }

        public int? OverrideLotSize
        {
            get => _overrideLotSize;
            set
            {
                _overrideLotSize = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Holds a whole CurrencyCodeItem rather than a code string, unlike ProductCurrencyCode on
        /// the editor.
        /// </summary>
        public CurrencyCodeItem? OverrideCurrencyCode
        {
            get => _overrideCurrencyCode;
            set
            {
                _overrideCurrencyCode = value;
                RaisePropertyChanged();
            }
        }

        public int? OverrideCurrencyDenominationFactor
        {
            get => _overrideCurrencyDenominationFactor;
            set
            {
                _overrideCurrencyDenominationFactor = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Cleared together with OverrideDensityFactor when ApplyOverrideDensity turns false;
        /// setting one of them here does not touch the other.
        /// </summary>
        public UnitOfMeasure? OverrideDensityUnitOfVolume
        {
            get => _overrideDensityUnitOfVolume;
            set
            {
                _overrideDensityUnitOfVolume = value;
                RaisePropertyChanged();
            }
        }

        public double? OverrideDensityFactor
        {
            get => _overrideDensityFactor;
            set
            {
                _overrideDensityFactor = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// No optional flag covers the external mapping, so the optional-field service never resets
        /// ExternalSource or ExternalCurveMapReference, and each can be set without the other.
        /// </summary>
        public ExternalSource? ExternalSource
        {
            get { return _externalSource; }
            set
            {
                _externalSource = value;
                RaisePropertyChanged();
            }
        }

        public string? ExternalCurveMapReference
        {
            get { return _externalCurveMapReference; }
            set
            {
                _externalCurveMapReference = value;
                RaisePropertyChanged();
            }
        }
    }
}
