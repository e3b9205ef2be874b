namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IChangeOnCloseBandInfoController" />.
/// </summary>
public interface IChangeOnCloseBandInfoController
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    ChangeOnCloseBandInfo ViewModel { get; }
}
