using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Bands;

/// <summary>
/// Sends the publisher's switch of a band's IsTradeable to the server.
/// </summary>
public interface IToggleIsTradeableService : IDisposable
{
    void Attach(IToggleIsTradeable band);

    void SubscribeUpdates();

    void UnsubscribeUpdates();
}
