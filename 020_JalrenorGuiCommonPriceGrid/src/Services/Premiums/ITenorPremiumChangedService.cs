using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

/// <summary>
/// Keeps a premium's MarginChanged: a margin differs from the server's.
/// </summary>
public interface ITenorPremiumChangedService : IDisposable
{
    void Attach(TenorPremiumViewModel premium);
}
