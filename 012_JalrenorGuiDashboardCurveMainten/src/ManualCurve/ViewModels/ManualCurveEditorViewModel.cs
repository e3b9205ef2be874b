/*
 * Holds the bindable state behind the manual price-curve editor screen: the lookup lists that feed
 * its pickers, the selected curve status, values taken from the chosen product, busy and read-only
 * flags, and the change-tracking collections. Each setter stores its value and then raises a
 * change notification without comparing old and new values. The class owns four child objects,
 * created once and exposed get-only: the editable curve fields in ManualPriceCurve, the optional
 * flags, and two dialog prompts. The only setter that touches another object is
 * SelectedActivationCalendar, which writes the chosen calendar into ManualPriceCurve.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels
{
    /// <summary>
    /// Setters call Prism's RaisePropertyChanged directly instead of SetProperty, so assigning the
    /// value a property already holds still notifies every binding and handler; code reacting to
    /// these events should expect repeats.
    /// </summary>
    public class ManualCurveEditorViewModel : BindableBase
    {
        private bool _isCreateNewCurve;
        private bool _isDeleteCurve;
        private bool _canDeleteCurve;
        private bool _isBusy;
        private string _busyText;
        private bool _curveFieldsEnabled;
        private bool _canSelectCurveAction;
        private bool _isReadonly;
        private bool _hasChanged;
        /// <summary>
        /// A collection view rather than a list, so the view itself, not this class, carries any
        /// sorting, filtering or current-item state that a bound list control uses.
        /// </summary>
        private ICollectionView? _priceCurveDefinitions;
        private IList<CurveType>? _curveTypes;
        private IList<CurveRegion>? _curveRegions;
        private IList<UnitOfMeasure>? _unitsOfMeasure;
        private IList<ProductDefinitionItem>? _productDefinitions;
        private IList<CurrencyCodeItem>? _currencyCodes;
        private PriceCurveDefinitionStatusItem? _selectedCurveDefinitionStatus;
        private bool _isDraftSelected;
        private PricingTenorGroupType? _pricingTenorGroupType;
        /// <summary>
        /// The Product* values are kept apart from the Dsx and Override fields of ManualPriceCurve,
        /// and nothing in this class copies values between the two groups.
        /// </summary>
        private UnitOfMeasure? _productUnitOfMeasure;
        private int? _productLotSize;
        private string? _productCurrencyCode;
        private string? _productCurveGroupName;
        private int? _productCurrencyDenominationFactor;
        private UnitOfMeasure? _productDensityUnitOfVolume;
        private double? _productDensityFactor;
        /// <summary>
        /// The collection raises its own events when items are added or removed, while the property
        /// setter notifies only when a whole new collection is assigned, so bindings react to both
        /// kinds of change.
        /// </summary>
        private ObservableCollection<string>? _unsetFields;
        /// <summary>
        /// A plain Dictionary raises no events, so adding or removing entries goes unseen by
        /// bindings; only assigning a new dictionary through DraftChanges notifies them.
        /// </summary>
        private Dictionary<string, object>? _draftChanges;
        private ObservableCollection<string>? _editChanges;
        private IList<Calendar>? _activationCalendars;
        private Calendar? _selectedActivationCalendar;

        /// <summary>
        /// The null! initialiser only silences the nullable warning; the property stays null until
        /// assigned, so calling Execute on it before then throws a NullReferenceException.
        /// </summary>
        public DelegateCommand InitializeCommand { get; set; } = null!;

        public bool IsCreateNewCurve
        {
            get => _isCreateNewCurve;
            set
            {
                _isCreateNewCurve = value;
                RaisePropertyChanged(nameof(IsCreateNewCurve));
            }
        }

        public bool IsDeleteCurve
        {
            get => _isDeleteCurve;
            set
            {
                _isDeleteCurve = value;
                RaisePropertyChanged(nameof(IsDeleteCurve));
            }
        }

        public bool CanDeleteCurve
        {
            get => _canDeleteCurve;
            set
            {
                _canDeleteCurve = value;
                RaisePropertyChanged(nameof(CanDeleteCurve));
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// Starts as null, because the backing field has no initialiser, and stays null until a
        /// caller assigns text.
        /// </summary>
        public string? BusyText
        {
            get => _busyText;
            set
            {
                _busyText = value;
                RaisePropertyChanged(nameof(BusyText));
            }
        }

        public bool IsReadonly
        {
            get => _isReadonly;
            set
            {
                _isReadonly = value;
                RaisePropertyChanged(nameof(IsReadonly));
            }
        }

        public bool HasChanged
        {
            get => _hasChanged;
            set
            {
                _hasChanged = value;
                RaisePropertyChanged(nameof(HasChanged));
            }
        }

        /// <summary>
        /// Two separate instances, so the general message prompt and the cancel-draft prompt can be
        /// bound and shown on their own; being get-only, their bindings never need to be
        /// reattached.
        /// </summary>
        public MessageDialogPromptViewModel MessageDialogPrompt { get; } = new MessageDialogPromptViewModel();
        public MessageDialogPromptViewModel CancelDraftDialogPrompt { get; } = new MessageDialogPromptViewModel();

        public bool CanSelectCurveAction
        {
            get => _canSelectCurveAction;
            set
            {
                _canSelectCurveAction = value;
                RaisePropertyChanged(nameof(CanSelectCurveAction));
            }
        }

        public ICollectionView? PriceCurveDefinitions
        {
            get => _priceCurveDefinitions;
            set
            {
                _priceCurveDefinitions = value;
                RaisePropertyChanged(nameof(PriceCurveDefinitions));
            }
        }

        public IList<CurveType>? CurveTypes
        { 
            get => _curveTypes;
            set 
            {
                _curveTypes = value;
                RaisePropertyChanged(nameof(CurveTypes));
            }
        }

        public IList<CurveRegion>? CurveRegions
        {
            get => _curveRegions;
            set
            {
                _curveRegions = value;
                RaisePropertyChanged(nameof(CurveRegions));
            }
        }

        public IList<UnitOfMeasure>? UnitsOfMeasure
        {
            get => _unitsOfMeasure;
            set
            {
                _unitsOfMeasure = value;
                RaisePropertyChanged(nameof(UnitsOfMeasure));
            }
        }

        public IList<ProductDefinitionItem>? ProductDefinitions
        {
            get => _productDefinitions;
            set
            {
                _productDefinitions = value;
                RaisePropertyChanged(nameof(ProductDefinitions));
            }
        }

        /// <summary>
        /// The setter only stores and notifies; it does not change IsDraftSelected,
        /// ManualPriceCurve or any other field, so loading the chosen curve is left to whoever
        /// handles this event.
        /// </summary>
        public PriceCurveDefinitionStatusItem? SelectedCurveDefinitionStatus
        {
            get => _selectedCurveDefinitionStatus;
            set
            {
                _selectedCurveDefinitionStatus = value;
                RaisePropertyChanged(nameof(SelectedCurveDefinitionStatus));
            }
        }

        public PricingTenorGroupType? PricingTenorGroupType 
        {
            get => _pricingTenorGroupType;
            set
            {
                _pricingTenorGroupType = value;
                RaisePropertyChanged(nameof(PricingTenorGroupType));
            }
        }

        public bool CurveFieldsEnabled
        {
            get => _curveFieldsEnabled;
            set 
            {
                _curveFieldsEnabled = value;
                RaisePropertyChanged(nameof(CurveFieldsEnabled));
            }
        }

        public IList<CurrencyCodeItem>? CurrencyCodes
        {
            get => _currencyCodes;
            set
            {
                _currencyCodes = value;
                RaisePropertyChanged(nameof(CurrencyCodes));
            }
        }

        public UnitOfMeasure? ProductUnitOfMeasure
        {
            get => _productUnitOfMeasure;
            set 
            { 
                _productUnitOfMeasure = value;
                RaisePropertyChanged(nameof(ProductUnitOfMeasure));
            }
        }

        public int? ProductLotSize
        {
            get => _productLotSize;
            set 
            {
                _productLotSize = value;
                RaisePropertyChanged(nameof(ProductLotSize));
            }
        }

        public string? ProductCurveGroupName
        {
            get => _productCurveGroupName;
            set
            {
                _productCurveGroupName = value;
                RaisePropertyChanged(nameof(ProductCurveGroupName));
            }
        }

        public string? ProductCurrencyCode
        {
            get => _productCurrencyCode;
            set 
            {
                _productCurrencyCode = value;
                RaisePropertyChanged(nameof(ProductCurrencyCode));
            }
        }

        public int? ProductCurrencyDenominationFactor
        {
            get => _productCurrencyDenominationFactor;
            set
            {
                _productCurrencyDenominationFactor = value;
                RaisePropertyChanged(nameof(ProductCurrencyDenominationFactor));
            }
        }

        public UnitOfMeasure? ProductDensityUnitOfVolume
        {
            get => _productDensityUnitOfVolume;
            set
            {
                _productDensityUnitOfVolume = value;
                RaisePropertyChanged(nameof(ProductDensityUnitOfVolume));
            }
        }

        public double? ProductDensityFactor
        {
            get => _productDensityFactor;
            set 
            {
                _productDensityFactor = value;
                RaisePropertyChanged(nameof(ProductDensityFactor));
            }
        }

        public ObservableCollection<string>? UnsetFields
        {
            get => _unsetFields;
            set
            {
                _unsetFields = value;
                RaisePropertyChanged(nameof(UnsetFields));
            }
        }

        /// <summary>
        /// Created once with the editor and never replaced, so editor bindings and
        /// SelectedActivationCalendar always work on this same instance.
        /// </summary>
        public ManualPriceCurveViewModel ManualPriceCurve { get; } = new ManualPriceCurveViewModel();

        /// <summary>
        /// Created once and never replaced; the flags are stored separately from the values they
        /// name in ManualPriceCurve.
        /// </summary>
        public ManualCurveOptionalFlags ManualCurveOptionalFlags { get; } = new ManualCurveOptionalFlags();

        public bool IsDraftSelected
        {
            get => _isDraftSelected;
            set
            { 
                _isDraftSelected = value;
                RaisePropertyChanged(nameof(IsDraftSelected));
            }
        }

        public Dictionary<string, object>? DraftChanges
        {
            get => _draftChanges;
            set
            {
                _draftChanges = value;
                RaisePropertyChanged(nameof(DraftChanges));
            }
        }

        public ObservableCollection<string>? EditChanges
        {
            get => _editChanges;
            set
            {
                _editChanges = value;
                RaisePropertyChanged(nameof(EditChanges));
            }
        }

        /// <summary>
        /// Replacing this list leaves SelectedActivationCalendar and the calendar held by
        /// ManualPriceCurve as they were, even if the new list no longer contains that calendar.
        /// </summary>
        public IList<Calendar>? ActivationCalendars
        {
            get => _activationCalendars;
            set
            {
                _activationCalendars = value;
                RaisePropertyChanged(nameof(ActivationCalendars));
            }
        }

        /// <summary>
        /// Selecting a calendar also writes it and its id into ManualPriceCurve. For example, a calendar
        /// with Id 7 sets the id to 7, and clearing the selection sets it to null.
        /// </summary>
        public Calendar? SelectedActivationCalendar
        {
            get => _selectedActivationCalendar;
            set
            {
                _selectedActivationCalendar = value;
                // The calendar is pushed down, which also sets its id. Both are written before this
                // property's own change event, so handlers of that event already see them.
                ManualPriceCurve.AutoActivationHolidayCalendar = _selectedActivationCalendar;
                RaisePropertyChanged(nameof(SelectedActivationCalendar));
            }
        }
    }
}
