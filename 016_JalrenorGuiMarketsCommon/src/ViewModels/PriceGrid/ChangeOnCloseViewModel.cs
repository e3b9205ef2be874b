/*
 * Wraps a ChangeOnClose model with a bindable price change and a display precision.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid
{
    using Jalrenor.Gui.Markets.Common.ViewModels.Price;
    using Model;
    using Prism.Mvvm;

    public class ChangeOnCloseViewModel : BindableBase
    {
        private int _precision;
        private readonly ChangeOnClose _changeOnClose = new ChangeOnClose();

        public PriceValue PriceChange { get; } = new PriceValue();

        // Note: This is a pass through to the contained model.
        public ChangeOnClose Model() => _changeOnClose;

        public int Precision
        {
            get => _precision;
            set
            {
                // Unlike the PriceValue setters, this raises a notification on every set, even
                // when the precision is unchanged.
                _precision = value;
                RaisePropertyChanged();
            }
        }
    }
}
