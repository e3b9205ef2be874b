namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Holds one subscription at a time: setting a new one ends the previous; Dispose ends it.
/// </summary>
public interface ISerialDisposableEnvelope : IDisposable
{
    void SetSubscription(IDisposable subscription);
}
