using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;

public interface ILivePriceStreamService : IPriceStreamService, IDisposable
{
    /// <summary>
    /// Replays the latest curve; null until the first curve arrives.
    /// </summary>
    IObservable<PriceCurve> PriceCurve { get; }

    /// <summary>
    /// The latest curve, null until the first arrives.
    /// </summary>
    PriceCurve PriceCurveSnapshot { get; }
}
