/*
 * Bindable state for one live price cell in the price grid: a mid price, selection and highlight
 * flags, a border type, staleness, precision and price direction, with the raw LivePrice model
 * kept alongside. The setters for IsSelected, IsStale, PriceDirection and ShowPriceDirection skip
 * notification when the value is unchanged; the other setters notify on every assignment.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid
{
    using Common;
    using Price;
    using Model;
    using Prism.Mvvm;
    using PriceValue = Jalrenor.Gui.Markets.Common.ViewModels.Price.PriceValue;

    public class LivePriceViewModel : BindableBase
    {
        /// <summary>
        /// The model is created once with the view model, and Model returns this same instance each
        /// time, so callers change it in place rather than replacing it.
        /// </summary>
        private readonly LivePrice _livePrice = new LivePrice();
        private bool _isSelected;
        private bool _isSelectedMonthByQuarter;
        private SelectedCellBorderType _selectedCellBorderType;
        private bool _isSelectedAverage;
        private bool _isSelectedSpread;
        private bool _isHighlighted;
        private bool _isStale;
        private int _precision;
        private PriceDirection _priceDirection;
        private bool _showPriceDirection;
        /// <summary>
        /// MidPrice is a fixed PriceValue. Updates go through its Value and IsPositive setters,
        /// which notify on their own, so this property never raises a change itself.
        /// </summary>
        public PriceValue MidPrice { get; } = new PriceValue();

        // Note: This is a pass through to the contained model.
        public LivePrice Model() => _livePrice;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // An equal value returns early, so assigning the same selection state raises no
                // PropertyChanged.
                if (_isSelected == value)
                {
                    return;
                }

                _isSelected = value;
                RaisePropertyChanged();
            }
        }

        public bool IsSelectedMonthByQuarter
        {
            get => _isSelectedMonthByQuarter;
            set
            {
                // There is no equality check here, so assigning the current value still raises
                // PropertyChanged and bound views read it again.
                _isSelectedMonthByQuarter = value;
                RaisePropertyChanged();
            }
        }

        public SelectedCellBorderType SelectedCellBorderType
        {
            get => _selectedCellBorderType;
            set
            {
                _selectedCellBorderType = value;
                RaisePropertyChanged();
            }
        }

        public bool IsSelectedAverage
        {
            get => _isSelectedAverage;
            set
            {
                _isSelectedAverage = value;
                RaisePropertyChanged();
            }
        }

        public bool IsSelectedSpread
        {
            get => _isSelectedSpread;
            set
            {
                _isSelectedSpread = value;
                RaisePropertyChanged();
            }
        }

        public bool IsHighlighted
        {
            get => _isHighlighted;
            set
            {
                _isHighlighted = value;
                RaisePropertyChanged();
            }
        }

        public int Precision
        {
            get => _precision;
            set
            {
                _precision = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is stale.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is stale; otherwise, <c>false</c>.
        /// </value>
        public bool IsStale
        {
            // This field is separate from the model's IsStale. Nothing here copies values between
            // the two, so both must be set wherever they should agree.
            get => _isStale;
            set
            {
                if (_isStale == value)
                {
                    return;
                }

                _isStale = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the price movement Direction for when MidPriceDisplayMode is set to PreviousClose
        /// </summary>
        /// <value>
        /// The price movement Direction.
        /// </value>
        public PriceDirection PriceDirection
        {
            get => _priceDirection;
            set
            {
                if (_priceDirection == value)
                {
                    return;
                }

                _priceDirection = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Whether the direction is shown is kept apart from the direction value itself, so a
        /// direction can be stored while it is hidden.
        /// </summary>
        public bool ShowPriceDirection
        {
            get => _showPriceDirection;
            set
            {
                if (_showPriceDirection == value)
                {
                    return;
                }

                _showPriceDirection = value;
                RaisePropertyChanged();
            }
        }
    }
}
