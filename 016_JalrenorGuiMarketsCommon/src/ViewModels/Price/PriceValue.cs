/*
 * Holds one nullable price and a sign flag for binding. Each setter raises a change notification
 * only when the new value differs from the current one.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.Price
{
    using Prism.Mvvm;

    public class PriceValue : BindableBase
    {
        private decimal? _value;
        private bool _isPositive;

        public decimal? Value
        {
            get => _value;
            set
            {
                // Nullable decimal Equals compares by value, so null against null, or 1.50m
                // against 1.5m, counts as equal and raises nothing.
                if (_value.Equals(value))
                {
                    return;
                }

                _value = value;
                RaisePropertyChanged();
            }
        }

        public bool IsPositive
        {
            get => _isPositive;
            set
            {
                if (_isPositive.Equals(value))
                {
                    return;
                }

                _isPositive = value;
                RaisePropertyChanged();
            }
        }
    }
}
