/*
 * Attaches to a ChatPriceBandInfo, subscribes to and unsubscribes from its updates, and can be
 * disposed.
 */
namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;

using System;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

public interface IChatTenorSelectionUpdateService : IDisposable
{
    public void AttachBandInfo(ChatPriceBandInfo bandInfo);

    public void SubscribeUpdates();

    public void UnsubscribeUpdates();
}
