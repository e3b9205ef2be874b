/*
 * Bindable state for a product editor screen: a busy indicator and text, lookup lists for curve
 * groups, units, pricing tenor groups and currencies, the product list and its selection, the
 * edited Product, and flags that enable or lock fields. It holds no logic of its own: other code
 * fills the lists and sets the flags, and the setters raise PropertyChanged so bindings refresh.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Prism.Commands;
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Product.ViewModels;

public class ProductEditorViewModel : BindableBase
{
    /// <summary>
    /// All backing fields start at their defaults, false or null; lists and collections stay null
    /// until something assigns them, so bindings see no items at first.
    /// </summary>
    private bool _isBusy;
    private string _busyText;
    private bool _canSelectProduct;
    private ICollectionView _productDefinitions;
    private IList<CurveGroupItem> _curveGroups;
    private IList<UnitOfMeasure> _unitsOfMeasure;
    private IList<PricingTenorGroupType> _pricingTenorGroupTypes;
    private bool _productFieldsEnabled;
    private IList<CurrencyCodeItem> _currencyCodes;
    private ProductDefinitionItem _selectedProductDefinition;
    private bool _isCreateNewProduct;
    private ObservableCollection<string> _unsetFields;
    private ObservableCollection<string> _editChanges;
    private bool _hasChanged;
    private bool _isReadonly;
    private bool _canEditRestrictedFields;
    /// <summary>
    /// Created once with the view model and get-only, so bindings to Product's fields stay attached
    /// to the same instance while its values change.
    /// </summary>
    public ProductViewModel Product { get; } = new();
    /// <summary>
    /// Has a public setter and no value assigned here; it is null until assigned from outside.
    /// </summary>
    public DelegateCommand InitializeCommand { get; set; }

    public bool IsBusy
    {
        get => _isBusy;
        // Like most setters here, this raises PropertyChanged on every assignment, even when the
        // value is unchanged.
        set
        {
            _isBusy = value;
            RaisePropertyChanged(nameof(IsBusy));
        }
    }

    public string BusyText
    {
        get => _busyText;
        set { _busyText = value; RaisePropertyChanged(nameof(BusyText)); }
    }

    /// <summary>
    /// Replacing the collection notifies through this setter; adding or removing strings is
    /// reported by ObservableCollection itself.
    /// </summary>
    public ObservableCollection<string> UnsetFields
    {
        get => _unsetFields;
        set { _unsetFields = value; RaisePropertyChanged(nameof(UnsetFields)); }
    }

    public ObservableCollection<string> EditChanges
    {
        get => _editChanges;
        set { _editChanges = value; RaisePropertyChanged(nameof(EditChanges)); }
    }

    public bool HasChanged
    {
        get => _hasChanged;
        set { _hasChanged = value; RaisePropertyChanged(nameof(HasChanged)); }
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

    public bool CanSelectProductAction
    {
        get => _canSelectProduct;
        set
        {
            _canSelectProduct = value;
            RaisePropertyChanged(nameof(CanSelectProductAction));
        }
    }

    public bool IsCreateNewProduct
    {
        get => _isCreateNewProduct;
        set
        {
            _isCreateNewProduct = value;
            RaisePropertyChanged(nameof(IsCreateNewProduct));
        }
    }

    public bool CanEditRestrictedFields
    {
        get => _canEditRestrictedFields;
        set
        {
            _canEditRestrictedFields = value;
            RaisePropertyChanged(nameof(CanEditRestrictedFields));
        }
    }

    /// <summary>
    /// Exposed as an ICollectionView, so sorting, filtering and the current item live in the view
    /// over the product list rather than in the list.
    /// </summary>
    public ICollectionView ProductDefinitions
    {
        get => _productDefinitions;
        set
        {
            _productDefinitions = value;
            RaisePropertyChanged(nameof(ProductDefinitions));
        }
    }

    public IList<CurveGroupItem> CurveGroups
    {
        get => _curveGroups;

        set
        {
            _curveGroups = value;
            RaisePropertyChanged(nameof(CurveGroups));
        }
    }

    public IList<UnitOfMeasure> UnitsOfMeasure
    {
        get => _unitsOfMeasure;

        set
        {
            _unitsOfMeasure = value;
            RaisePropertyChanged(nameof(UnitsOfMeasure));
        }
    }

    public IList<PricingTenorGroupType> PricingTenorGroups
    {
        get => _pricingTenorGroupTypes;

        set
        {
            _pricingTenorGroupTypes = value;
            RaisePropertyChanged(nameof(PricingTenorGroups));
        }
    }

    public IList<CurrencyCodeItem> CurrencyCodes
    {
        get => _currencyCodes;

        set
        {
            _currencyCodes = value;
            RaisePropertyChanged(nameof(CurrencyCodes));
        }
    }

    public ProductDefinitionItem SelectedProductDefinition
    {
        get => _selectedProductDefinition;
        set
        {
            // Skips notification when the same instance is assigned again; ProductDefinitionItem
            // does not overload ==, so this is a reference comparison.
            if (_selectedProductDefinition == value) return;
            _selectedProductDefinition = value;
            RaisePropertyChanged(nameof(SelectedProductDefinition));
        }
    }

    public bool ProductFieldsEnabled
    {
        get => _productFieldsEnabled;
        set
        {
            _productFieldsEnabled = value;
            RaisePropertyChanged(nameof(ProductFieldsEnabled));
        }
    }
}
