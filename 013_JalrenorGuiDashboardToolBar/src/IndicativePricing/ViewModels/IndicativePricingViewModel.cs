/*
 * Bindable state for the indicative pricing toggle: both setters raise a change notification on
 * every assignment, even for an unchanged value; the controller observes IsLivePricing and sets
 * IsEnabled.
 */
using Prism.Mvvm;

namespace Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.ViewModels
{
    public class IndicativePricingViewModel: BindableBase
    {
        private bool _isEnabled;
        private bool _isLivePricing;

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public bool IsLivePricing
        {
            get => _isLivePricing;
            set
            {
                _isLivePricing = value;
                RaisePropertyChanged(nameof(IsLivePricing));
            }
        }
    }
}
