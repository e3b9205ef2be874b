namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// A reusable holder of subscriptions: ResetSubscriptions ends all held so far and starts
/// empty again; Dispose ends them for good.
/// </summary>
public interface ICompositeDisposableEnvelope : IDisposable
{
    void AddSubscription(IDisposable subscription);

    void ResetSubscriptions();
}
