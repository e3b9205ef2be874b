/*
 * Holds the bindable state of the FX curve editor screen. This covers the list of curve
 * definitions and the selected one, the curve fields being edited, the base and quote currency
 * option lists, and flags for busy, edit, change and availability states. It has no logic of its
 * own. Commands, the currency dialog and the collections are assigned from outside, and services
 * read and write these properties; for example, FxCurveTransformer fills FxCurve and picks its
 * currencies from BaseCurrencyCodes and QuoteCurrencyCodes. Every setter raises PropertyChanged,
 * even when the value is unchanged.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.ComponentModel;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels
{
    public class FxCurveEditorViewModel : BindableBase
    {
        /// <summary>
        /// Each backing field is written only through its property setter, so no change goes
        /// unannounced to bindings.
        /// </summary>
        private bool _isCreateNewCurve;
        private bool _isBusy;
        private string _busyText;
        private bool _curveFieldsEnabled;
        private bool _isInEdit;
        private bool _hasChanged;
        private bool _currencyPairRequired;
        private ICollectionView _fxCurveDefinitions;
        private FxCurveDefinitionStatusItem _fxCurveDefinitionItem;
        private bool _isDraftSelected;
        private IList<CurrencyCodeItem> _baseCurrencyCodes;
        private IList<CurrencyCodeItem> _quoteCurrencyCodes;
        private bool _canAddCurrency;

        /// <summary>
        /// The commands and CurrencyEditor have public setters and stay null until assigned.
        /// </summary>
        public DelegateCommand InitializeCommand { get; set; }

        public CurrencyEditorViewModel CurrencyEditor { get; set; }

        public DelegateCommand ShowCurrencyEditorCommand { get; set; }

        /// <summary>
        /// FxCurve is created once and never replaced, so subscriptions made on it, such as the
        /// change and name streams, remain valid for the editor's lifetime.
        /// </summary>
        public FxCurveViewModel FxCurve { get; } = new FxCurveViewModel();

        public bool IsCreateNewCurve
        {
            get => _isCreateNewCurve;
            set
            {
                _isCreateNewCurve = value;
                RaisePropertyChanged(nameof(IsCreateNewCurve));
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

        public string BusyText
        {
            get => _busyText;
            set
            {
                _busyText = value;
                RaisePropertyChanged(nameof(BusyText));
            }
        }

        public bool IsInEdit
        {
            get => _isInEdit;
            set
            {
                _isInEdit = value;
                RaisePropertyChanged(nameof(IsInEdit));
            }
        }

        /// <summary>
        /// This is separate from CurrencyEditorViewModel.HasChanged, which belongs to the currency
        /// dialog.
        /// </summary>
        public bool HasChanged
        {
            get => _hasChanged;
            set
            {
                _hasChanged = value;
                RaisePropertyChanged(nameof(HasChanged));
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

        /// <summary>
        /// Replacing the whole view raises PropertyChanged, so bound lists switch to the new view.
        /// </summary>
        public ICollectionView FxCurveDefinitions
        {
            get => _fxCurveDefinitions;
            set
            {
                _fxCurveDefinitions = value;
                RaisePropertyChanged(nameof(FxCurveDefinitions));
            }
        }

        public FxCurveDefinitionStatusItem FxCurveDefinitionItem
        {
            get => _fxCurveDefinitionItem;
            set
            {
                _fxCurveDefinitionItem = value;
                RaisePropertyChanged(nameof(FxCurveDefinitionItem));
            }
        }

        public bool IsDraftSelected
        {
            get => _isDraftSelected;
            set
            {
                _isDraftSelected = value;
                RaisePropertyChanged(nameof(IsDraftSelected));
            }
        }

        /// <summary>
        /// FxCurveTransformer resolves saved currency ids against these lists, so they must be set
        /// before a definition is applied. An id missing from the list leaves that currency unset.
        /// </summary>
        public IList<CurrencyCodeItem> BaseCurrencyCodes
        {
            get => _baseCurrencyCodes;
            set
            {
                _baseCurrencyCodes = value;
                RaisePropertyChanged(nameof(BaseCurrencyCodes));
            }
        }

        public IList<CurrencyCodeItem> QuoteCurrencyCodes
        {
            get => _quoteCurrencyCodes;
            set
            {
                _quoteCurrencyCodes = value;
                RaisePropertyChanged(nameof(QuoteCurrencyCodes));
            }
        }

        public bool CurrencyPairRequired
        {
            get => _currencyPairRequired;
            set
            {
                _currencyPairRequired = value;
                RaisePropertyChanged(nameof(CurrencyPairRequired));
            }
        }

        public bool CanAddCurrency
        {
            get => _canAddCurrency;
            set
            {
                _canAddCurrency = value;
                RaisePropertyChanged(nameof(CanAddCurrency));
            }
        }
    }
}
