/*
 * Holds the state that a price-curve editor screen binds to. This covers mode flags (create,
 * delete, read-only, busy, draft selected), lookup lists for the pickers, the selected product's
 * own values, and records of unset fields, draft changes and edit changes. Every settable property
 * stores its value and raises PropertyChanged through Prism's BindableBase, with no checks or side
 * effects, so any logic lives in whoever sets them. The curve being edited, its optional-field
 * flags and the two dialog prompts are get-only instances created with the object. Their contents
 * change but the references never do, so bindings and subscriptions can attach to them once.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels
{
    public class PriceCurveEditorViewModel : BindableBase
    {
        /// <summary>
        /// Backing fields for the bindable properties below; inside this class each is used only
        /// through its property, so every change raises a notification.
        /// </summary>
        private bool _isCreateNewCurve;
        private bool _isDeleteCurve;
        private bool _canDeleteCurve;
        private bool _isBusy;
        private string? _busyText;
        private bool _curveFieldsEnabled;
        private bool _canSelectCurveAction;
        private bool _isReadonly;
        private bool _hasChanged;
        private ICollectionView? _priceCurveDefinitions;
        private IList<CurveType>? _curveTypes;
        private IList<CurveRegion>? _curveRegions;
        private IList<DataContracts.UnitOfMeasure>? _unitsOfMeasure;
        private IList<ProductDefinitionItem>? _productDefinitions;
        private IList<CurrencyCodeItem>? _currencyCodes;
        private PriceCurveDefinitionStatusItem _selectedCurveDefinitionStatus;
        private bool _isDraftSelected;
        private PricingTenorGroupType? _pricingTenorGroupType;
        private DataContracts.UnitOfMeasure? _productUnitOfMeasure;
        private int? _productLotSize;
        private string? _productCurrencyCode;
        private string? _productCurveGroupName;
        private int? _productCurrencyDenominationFactor;
        private DataContracts.UnitOfMeasure? _productDensityUnitOfVolume;
        private double? _productDensityFactor;
        private ObservableCollection<string>? _unsetFields;
        private Dictionary<string, object?> _draftChanges;
        private ObservableCollection<string> _editChanges;

        /// <summary>
        /// The setter does not compare the old and new values, so PropertyChanged is raised on
        /// every assignment, even of the same value; every setter in this class works the same way.
        /// </summary>
        public bool IsCreateNewCurve
        {
            get { return _isCreateNewCurve; }
            set
            {
                _isCreateNewCurve = value;
                RaisePropertyChanged();
            }
        }

        public bool IsDeleteCurve
        {
            get { return _isDeleteCurve; }
            set
            {
                _isDeleteCurve = value;
                RaisePropertyChanged();
            }
        }

        public bool CanDeleteCurve
        {
            get { return _canDeleteCurve; }
            set
            {
                _canDeleteCurve = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// IsBusy and BusyText are set independently, and nothing here clears BusyText when IsBusy
        /// goes back to false.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        public string? BusyText
        {
            get { return _busyText; }
            set
            {
                _busyText = value;
                RaisePropertyChanged();
            }
        }

        public bool IsReadonly
        {
            get { return _isReadonly; }
            set
            {
                _isReadonly = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is a plain flag, not computed from DraftChanges or EditChanges, so code that
        /// changes those must also set it.
        /// </summary>
        public bool HasChanged
        {
            get { return _hasChanged; }
            set
            {
                _hasChanged = value;
                RaisePropertyChanged();
            }
        }

        public bool CanSelectCurveAction
        {
            get { return _canSelectCurveAction; }
            set
            {
                _canSelectCurveAction = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// An ICollectionView lets the bound list sort, filter and track a current item over the
        /// definitions. Assigning a new view raises PropertyChanged so the list rebinds.
        /// </summary>
        public ICollectionView? PriceCurveDefinitions
        {
            get { return _priceCurveDefinitions; }
            set
            {
                _priceCurveDefinitions = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The lookup lists are null until they are assigned. They are typed as IList, so a change
        /// made in place is seen only if the assigned list itself reports changes; assign a new
        /// list to be sure the binding refreshes.
        /// </summary>
        public IList<CurveType>? CurveTypes
        {
            get { return _curveTypes; }
            set
            {
                _curveTypes = value;
                RaisePropertyChanged();
            }
        }

        public IList<CurveRegion>? CurveRegions
        {
            get { return _curveRegions; }
            set
            {
                _curveRegions = value;
                RaisePropertyChanged();
            }
        }

        public IList<DataContracts.UnitOfMeasure>? UnitsOfMeasure
        {
            get { return _unitsOfMeasure; }
            set
            {
                _unitsOfMeasure = value;
                RaisePropertyChanged();
            }
        }

        public IList<ProductDefinitionItem>? ProductDefinitions
        {
            get { return _productDefinitions; }
            set
            {
                _productDefinitions = value;
                RaisePropertyChanged();
            }
        }

        public PriceCurveDefinitionStatusItem SelectedCurveDefinitionStatus
        {
            get => _selectedCurveDefinitionStatus;
            set
            {
                _selectedCurveDefinitionStatus = value;
                RaisePropertyChanged();
            }
        }

        public PricingTenorGroupType? PricingTenorGroupType
        {
            get { return _pricingTenorGroupType; }
            set
            {
                _pricingTenorGroupType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A separate flag, not derived from IsReadonly or IsCreateNewCurve; the caller keeps them
        /// consistent.
        /// </summary>
        public bool CurveFieldsEnabled
        {
            get { return _curveFieldsEnabled; }
            set
            {
                _curveFieldsEnabled = value;
                RaisePropertyChanged();
            }
        }


        public IList<CurrencyCodeItem>? CurrencyCodes
        {
            get { return _currencyCodes; }
            set
            {
                _currencyCodes = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The Product properties hold the selected product's own values. They are separate from
        /// the override properties on PriceCurve, and nothing in this class copies one into the
        /// other.
        /// </summary>
        public DataContracts.UnitOfMeasure? ProductUnitOfMeasure
        {
            get { return _productUnitOfMeasure; }
            set
            {
                _productUnitOfMeasure = value;
                RaisePropertyChanged();
            }
        }

        public int? ProductLotSize
        {
            get { return _productLotSize; }
            set
            {
                _productLotSize = value;
                RaisePropertyChanged();
            }
        }

        public string? ProductCurveGroupName
        {
            get { return _productCurveGroupName; }
            set
            {
                _productCurveGroupName = value;
                RaisePropertyChanged();
            }
        }

        public string? ProductCurrencyCode
        {
            get { return _productCurrencyCode; }
            set
            {
                _productCurrencyCode = value;
                RaisePropertyChanged();
            }
        }

        public int? ProductCurrencyDenominationFactor
        {
            get { return _productCurrencyDenominationFactor; }
            set
            {
                _productCurrencyDenominationFactor = value;
                RaisePropertyChanged();
            }
        }

        public DataContracts.UnitOfMeasure? ProductDensityUnitOfVolume
        {
            get { return _productDensityUnitOfVolume; }
            set
            {
                _productDensityUnitOfVolume = value;
                RaisePropertyChanged();
            }
        }

        public double? ProductDensityFactor
        {
            get { return _productDensityFactor; }
            set
            {
                _productDensityFactor = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// UnsetFields is null until assigned. Replacing the collection raises PropertyChanged,
        /// while adds and removes are reported through the collection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<string>? UnsetFields
        {
            get { return _unsetFields; }
            set
            {
                _unsetFields = value;
                RaisePropertyChanged();
            }
        }

        public bool IsDraftSelected
        {
            get { return _isDraftSelected; }
            set
            {
                _isDraftSelected = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Created once per editor and never replaced, so a view can bind to it before any prompt
        /// is shown.
        /// </summary>
        public MessageDialogPromptViewModel MessageDialogPrompt { get; } = new();

        public MessageDialogPromptViewModel CancelDraftDialogPrompt { get; } = new();

        /// <summary>
        /// Get-only, so the curve instance never changes; loading a different curve means setting
        /// its properties, and anything subscribed to this instance keeps working.
        /// </summary>
        public PriceCurveViewModel PriceCurve { get; } = new();

        /// <summary>
        /// Created with the editor and never replaced, so a subscription made against it, such as
        /// the optional-field checks, stays valid for the editor's whole life.
        /// </summary>
        public ManualCurveOptionalFlags ManualCurveOptionalFlags { get; } = new();

        /// <summary>
        /// Maps a string key to a value that may be null, so a null entry differs from a missing
        /// key. Only replacing the whole dictionary raises PropertyChanged; adding or removing
        /// entries notifies no one.
        /// </summary>
        public Dictionary<string, object?> DraftChanges
        {
            get => _draftChanges;
            set
            {
                _draftChanges = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Replacing the collection raises PropertyChanged; single adds and removes are reported
        /// only through the collection's CollectionChanged.
        /// </summary>
        public ObservableCollection<string> EditChanges
        {
            get => _editChanges;
            set
            {
                _editChanges = value;
                RaisePropertyChanged();
            }
        }

    }
}
