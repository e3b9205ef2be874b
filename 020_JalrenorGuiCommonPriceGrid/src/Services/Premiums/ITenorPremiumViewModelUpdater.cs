using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

public interface ITenorPremiumViewModelUpdater
{
    /// <summary>
    /// Takes the server's margins into the premium; a margin the user has changed keeps its value.
    /// </summary>
    void UpdateTenorPremium(TenorPremiumViewModel premium, decimal? bidMargin, decimal? askMargin, bool isCurrentUserPublisher);
}
