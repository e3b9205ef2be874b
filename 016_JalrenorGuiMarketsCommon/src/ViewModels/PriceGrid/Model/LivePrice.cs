namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model
{
    using Jalrenor.Gui.Markets.Common.Common;

    /// <summary>
    /// The LivePrice price data for use in a Tick PriceGrid
    /// </summary>
    public class LivePrice
    {
        /// <summary>
        /// Null until a server price is set; the class is not bindable, so changes here notify
        /// nothing.
        /// </summary>
        public decimal? MidPriceServer { get; set; }

        public bool IsStale { get; set; }

        /// <summary>
        /// Gets or sets the price movement Direction for when MidPriceDisplayMode is set to PreviousClose
        /// </summary>
        /// <value>
        /// The price movement Direction.
        /// </value>
        public PriceDirection PriceDirection { get; set; }
    }
}
