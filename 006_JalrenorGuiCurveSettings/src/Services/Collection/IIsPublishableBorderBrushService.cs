/*
 * Subscribes to a DynamicData change-set stream of publisher rows for publishable border-brush
 * updates; UnsubscribeUpdates stops them.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

using DynamicData;

namespace Jalrenor.Gui.CurveSettings.Services.Collection;

public interface IIsPublishableBorderBrushService : IDisposable
{
    void SubscribeUpdates(IObservable<IChangeSet<CurvePublisherViewModel>> curvePublishers);
    void UnsubscribeUpdates();
}
