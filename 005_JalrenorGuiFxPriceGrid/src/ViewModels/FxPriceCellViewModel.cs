using Prism.Mvvm;
using Jalrenor.Gui.Fx.PriceGrid.Common;

namespace Jalrenor.Gui.Fx.PriceGrid.ViewModels
{
    /// <summary>
    /// View-model to represent a fx price cell.
    /// </summary>
    public class FxPriceCellViewModel : BindableBase
    {
        /// <summary>
        /// Holds the latest curve values. Bid and Ask below are copied from it on the dispatcher
        /// only after a price change, so the two can briefly differ.
        /// </summary>
        private readonly FxPriceCellInfo _fxPriceCellInfo;

        /// <summary>
        /// Null means no price, including a curve value that failed the IsNumber check.
        /// </summary>
        private double? _bid;
        private double? _ask;

        /// <summary>
        /// Initializes a new instance of the <see cref="FxPriceCellViewModel"/> class.
        /// </summary>
        /// <param name="info">The fx price cell info.</param>
        public FxPriceCellViewModel(FxPriceCellInfo info)
        {
            _fxPriceCellInfo = info;
        }

        /// <summary>
        /// Bid.
        /// </summary>
        public double? Bid
        {
            get { return _bid; }
            set
            {
                _bid = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Ask.
        /// </summary>
        public double? Ask
        {
            get { return _ask; }
            set
            {
                _ask = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The fx price cell info.
        /// </summary>
        /// <returns>FxPriceCellInfo.</returns>
        public FxPriceCellInfo PriceCellInfo()
        {
            // Returns the stored info object itself, and the update service writes Bid and Ask
            // into it.
            return _fxPriceCellInfo;
        }
    }
}
