/*
 * Holds one subscription at a time: setting a new one disposes the one before, and Dispose ends
 * the current one.
 */
using System.Reactive.Disposables;

namespace Jalrenor.Gui.Common.Services;

public class SerialDisposableEnvelope : ISerialDisposableEnvelope
{
    private readonly SerialDisposable _subscription = new();

    /// <summary>
    /// After Dispose, any subscription set here is disposed at once.
    /// </summary>
    public void SetSubscription(IDisposable subscription) => _subscription.Disposable = subscription;

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        _subscription.Dispose();
    }
}
