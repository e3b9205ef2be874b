/*
 * Plain holder for a nullable price change, with no change notification.
 */
namespace Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid.Model
{
    public class ChangeOnClose
    {
        public decimal? PriceChange { get; set; }
    }
}
