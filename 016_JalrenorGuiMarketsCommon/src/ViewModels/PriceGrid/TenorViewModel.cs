/*
 * Bindable display state for a row's tenor label: its identifier, its row tenor type and a
 * selection flag. Each setter raises PropertyChanged on every assignment, with no equality check.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid
{
    using Jalrenor.Gui.Common.PriceGrid;
    using Prism.Mvvm;

    public class TenorViewModel : BindableBase
    {
        private RowTenorType _tenorType;
        private string _tenorIdentifier;
        private bool _isSelected;

        public TenorViewModel(string tenor, RowTenorType tenorType)
        {
            // The constructor assigns through the setters, so notifications fire during
            // construction, before any handler can be attached.
            TenorIdentifier = tenor;
            TenorType = tenorType;
        }

        public RowTenorType TenorType
        {
            get => _tenorType;
            set
            {
                _tenorType = value;
                RaisePropertyChanged();
            }
        }

        public string TenorIdentifier
        {
            get => _tenorIdentifier;
            set
            {
                _tenorIdentifier = value;
                RaisePropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged();
            }
        }
    }
}
