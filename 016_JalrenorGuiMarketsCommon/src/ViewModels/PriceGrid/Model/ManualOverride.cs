/*
 * Plain data for a manual price override: subscription and edit flags, plus server and manual mid
 * prices. Only MidPriceManual raises a change notification.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model
{
    using Prism.Mvvm;

    /// <summary>
    /// The MidPrice ManualOverride data for use in a manual PriceGrid
    /// </summary>
    public class ManualOverride : BindableBase
    {
        private decimal? _midPriceManual;

        public bool SubscribeUpdates { get; set; }

        public bool InTenorEditUpdate { get; set; }

        public decimal? MidPriceServer { get; set; }

        public bool IsInEdit { get; set; }

        public decimal? MidPriceManual
        {
            get => _midPriceManual;
            set
            {
                // Notifies on every set, even when the manual price is unchanged.
                _midPriceManual = value;
                RaisePropertyChanged();
            }
        }
    }
}
