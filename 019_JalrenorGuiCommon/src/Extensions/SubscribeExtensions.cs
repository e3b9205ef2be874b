using System.Reactive.Disposables;

namespace Jalrenor.Gui.Common.Extensions;

public static class SubscribeExtensions
{
    /// <summary>
    /// Subscribes so that an exception thrown by onNext also goes to onError and ends the
    /// subscription, rather than escaping into the source.
    /// </summary>
    public static IDisposable SubscribeWithEx<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
    {
        return source.SubscribeWithEx(onNext, onError, () => { });
    }

    /// <summary>
    /// Subscribes with onNext (and onError) run under a lock on <paramref name="gate"/>, so
    /// subscriptions sharing a gate never run their handlers at the same time.
    /// </summary>
    public static IDisposable SubscribeSynch<T>(this IObservable<T> source, object gate, Action<T> onNext)
    {
        return source.Subscribe(value =>
        {
            lock (gate) onNext(value);
        });
    }

    public static IDisposable SubscribeSynch<T>(this IObservable<T> source, object gate, Action<T> onNext, Action<Exception> onError)
    {
        return source.Subscribe(
            value =>
            {
                lock (gate) onNext(value);
            },
            ex =>
            {
                lock (gate) onError(ex);
            });
    }

    public static IDisposable SubscribeWithEx<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
    {
        var subscription = new SingleAssignmentDisposable();
        subscription.Disposable = source.Subscribe(
            value =>
            {
                try
                {
                    onNext(value);
                }
                catch (Exception ex)
                {
                    subscription.Dispose();
                    onError(ex);
                }
            },
            onError,
            onCompleted);
        return subscription;
    }
}
