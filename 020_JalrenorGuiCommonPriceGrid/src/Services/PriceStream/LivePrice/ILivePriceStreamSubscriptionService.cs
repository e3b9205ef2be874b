using Jalrenor.Gui.Common.PriceGrid.Model;

namespace Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;

public interface ILivePriceStreamSubscriptionService : IDisposable
{
    /// <summary>
    /// Keeps one live stream per curve of <paramref name="priceCurves"/> (all new ones when
    /// <paramref name="refreshAllPrices"/>), drops the others, and emits the streams once, when
    /// every stream has its first curve or the wait timed out, then completes.
    /// </summary>
    IObservable<List<ILivePriceStreamService>> RefreshPriceStreams(IList<PriceCurveDetails> priceCurves, bool refreshAllPrices);
}
