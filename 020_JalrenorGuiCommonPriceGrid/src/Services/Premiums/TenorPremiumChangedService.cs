/*
 * Marks each side of a premium, and the premium itself, as changed when a margin's value differs
 * from its server value.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

internal sealed class TenorPremiumChangedService : ITenorPremiumChangedService
{
    private readonly CompositeDisposable _disposables = new();

    public void Attach(TenorPremiumViewModel premium)
    {
        // A change on either side recomputes both sides, so the two side flags and MarginChanged
        // always agree.
        premium.BidMargin.Margin.ObservePropertiesChanged(m => m.Value, m => m.ServerValue)
            .Merge(premium.AskMargin.Margin.ObservePropertiesChanged(m => m.Value, m => m.ServerValue))
            .Subscribe(_ =>
            {
                // Compares nullable values: null against a number counts as changed, and null
                // against null does not.
                premium.BidMargin.HasChanged = premium.BidMargin.Margin.Value != premium.BidMargin.Margin.ServerValue;
                premium.AskMargin.HasChanged = premium.AskMargin.Margin.Value != premium.AskMargin.Margin.ServerValue;
                // The updater reads MarginChanged to decide whether server margins may replace
                // what the user entered.
                premium.MarginChanged = premium.BidMargin.HasChanged || premium.AskMargin.HasChanged;
            })
            .AddTo(_disposables);
    }

    public void Dispose() => _disposables.Dispose();
}
