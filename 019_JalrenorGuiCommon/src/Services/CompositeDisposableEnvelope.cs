/*
 * Holds a group of subscriptions that can be ended together. ResetSubscriptions swaps in a new
 * empty group, and the SerialDisposable then disposes the old group with every subscription in it.
 * Dispose ends the current group.
 */
using System.Reactive.Disposables;

namespace Jalrenor.Gui.Common.Services;

public class CompositeDisposableEnvelope : ICompositeDisposableEnvelope
{
    private readonly SerialDisposable _subscriptions = new() { Disposable = new CompositeDisposable() };

    public void AddSubscription(IDisposable subscription)
    {
        // After Dispose the holder is empty and the subscription is ended at once.
        if (_subscriptions.Disposable is CompositeDisposable subscriptions)
            subscriptions.Add(subscription);
        else
            subscription.Dispose();
    }

    public void ResetSubscriptions() => _subscriptions.Disposable = new CompositeDisposable();

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        _subscriptions.Dispose();
    }
}
