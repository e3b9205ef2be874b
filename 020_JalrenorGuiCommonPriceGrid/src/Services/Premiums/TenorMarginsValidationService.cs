/*
 * Recomputes a premium's HasMarginErrors whenever either margin's value or live-price flag
 * changes. One instance can attach many premiums, and Dispose ends all of their subscriptions.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

internal sealed class TenorMarginsValidationService : ITenorMarginsValidationService
{
    private readonly CompositeDisposable _disposables = new();

    public void AttachPremium(TenorPremiumViewModel premium)
    {
        // Select(_ => 0) turns all four streams into one type so they can be merged; only the fact
        // of a change matters, not its value.
        premium.BidMargin.Margin.ObservePropertyChanged(m => m.Value).Select(_ => 0)
            .Merge(premium.AskMargin.Margin.ObservePropertyChanged(m => m.Value).Select(_ => 0))
            .Merge(premium.BidMargin.ObservePropertyChanged(m => m.HasLivePrice).Select(_ => 0))
            .Merge(premium.AskMargin.ObservePropertyChanged(m => m.HasLivePrice).Select(_ => 0))
            .Subscribe(_ => premium.HasMarginErrors = IsInvalid(premium.BidMargin) || IsInvalid(premium.AskMargin))
            .AddTo(_disposables);
    }

    /// <summary>
    /// Example: with a live price, a margin of null or -0.5 is invalid and 0 is valid; without a
    /// live price, every value passes.
    /// </summary>
    private static bool IsInvalid(TenorMargin margin) => margin.HasLivePrice && margin.Margin.Value is null or < 0;

    public void Dispose() => _disposables.Dispose();
}
