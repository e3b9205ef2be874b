using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

/// <summary>
/// Takes what the user types into a margin editor as the margin and reports it per side.
/// </summary>
public interface ITenorPremiumPresentationService : IDisposable
{
    void Attach(TenorPremiumViewModel premium);
}
