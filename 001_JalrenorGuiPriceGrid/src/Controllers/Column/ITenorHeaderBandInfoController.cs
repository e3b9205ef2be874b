namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="ITenorHeaderBandInfoController" />.
/// </summary>
public interface ITenorHeaderBandInfoController
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    TenorHeaderBandInfo ViewModel { get; }
}
