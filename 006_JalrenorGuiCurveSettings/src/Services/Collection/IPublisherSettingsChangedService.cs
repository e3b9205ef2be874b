/*
 * Attaches to a curve-settings view model, then subscribes to a change-set stream of publisher
 * rows to track settings changes until unsubscribed or disposed.
 */
using Jalrenor.Gui.CurveSettings.ViewModels;

using DynamicData;

namespace Jalrenor.Gui.CurveSettings.Services.Collection;

public interface IPublisherSettingsChangedService : IDisposable
{
    public void Attach(CurveSettingsViewModel curveSettings);

    void SubscribeUpdates(IObservable<IChangeSet<CurvePublisherViewModel>> curvePublishers);
    void UnsubscribeUpdates();
}
