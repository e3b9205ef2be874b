namespace Jalrenor.Gui.Common.PriceGrid.Services.Bands;

public interface ICurrentUserIsPublisherObserver
{
    /// <summary>
    /// Whether the current user publishes the curve; emits on change only.
    /// </summary>
    IObservable<bool> Observe(int curveId);
}
