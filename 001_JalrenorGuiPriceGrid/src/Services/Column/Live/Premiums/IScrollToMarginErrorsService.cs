namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums;

using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IScrollToMarginErrorsService" />.
/// </summary>
public interface IScrollToMarginErrorsService
{
    /// <summary>
    /// The ScrollToMarginErrors.
    /// </summary>
    /// <param name="bandInfo">The bandInfo<see cref="PremiumsBandInfo"/>.</param>
    void ScrollToMarginErrors(PremiumsBandInfo bandInfo);
}
