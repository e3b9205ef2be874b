/*
 * Subscribes to a DynamicData change-set stream of publisher rows for publisher border-brush
 * updates; UnsubscribeUpdates stops them.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

using DynamicData;

namespace Jalrenor.Gui.CurveSettings.Services.Collection;

public interface IPublisherBorderBrushService : IDisposable
{
    void SubscribeUpdates(IObservable<IChangeSet<CurvePublisherViewModel>> curvePublishers);
    void UnsubscribeUpdates();
}
