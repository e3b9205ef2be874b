/*
 * Exposes a tenor band header view model created once with the tenor header type.
 */
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

internal class TenorHeaderBandInfoController : ITenorHeaderBandInfoController
{
    public TenorHeaderBandInfo ViewModel { get; } = new(BandHeaderType.TenorBandHeader);
}
