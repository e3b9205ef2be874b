/*
 * Holds the state of the dialog for entering a currency: the typed Currency text, the CurrencyCode
 * it relates to, whether the dialog is shown and whether it has been edited, plus update and
 * cancel commands. Every setter raises PropertyChanged unconditionally, even when the value is the
 * same.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels
{
    public class CurrencyEditorViewModel : DialogViewModelBase
    {
        private bool _isVisible;
        private string _currency;
        private CurrencyCode _currencyCode;
        private bool _hasChanged;

        /// <summary>
        /// The commands have public setters and stay null until the owner assigns them.
        /// </summary>
        public DelegateCommand UpdateCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        /// <summary>
        /// Currency is the property that the validation observer watches and that the rules are
        /// keyed on.
        /// </summary>
        public string Currency
        {
            get => _currency;
            set
            {
                _currency = value;
                RaisePropertyChanged(nameof(Currency));
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        public CurrencyCode CurrencyCode
        {
            get => _currencyCode;
            set
            {
                _currencyCode = value;
                RaisePropertyChanged(nameof(CurrencyCode));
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
    }
}
