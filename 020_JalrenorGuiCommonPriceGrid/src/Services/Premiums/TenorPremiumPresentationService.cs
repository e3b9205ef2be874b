/*
 * Copies what the user enters in each margin's editor into that margin's value, then asks the
 * premium's model to refresh the text for that side.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

internal sealed class TenorPremiumPresentationService : ITenorPremiumPresentationService
{
    private readonly CompositeDisposable _disposables = new();

    public void Attach(TenorPremiumViewModel premium)
    {
        Observe(premium, premium.BidMargin, premium.Model().RaiseBidMarginTextUpdate);
        Observe(premium, premium.AskMargin, premium.Model().RaiseAskMarginTextUpdate);
    }

    /// <summary>
    /// Edits written by code (IsAutoUpdate) are not the user's and are left alone.
    /// </summary>
    private void Observe(TenorPremiumViewModel premium, TenorMargin margin, Action raiseTextUpdate)
    {
        // While the updater has IsAutoUpdate set, the EditValue writes it makes are skipped, so a
        // server value is not taken for a user edit.
        margin.Margin.ObservePropertyChanged(m => m.EditValue)
            .Where(_ => !premium.IsAutoUpdate)
            .Subscribe(m =>
            {
                // Setting Value here also triggers the changed and validation services, which both
                // watch Value.
                m.Value = m.EditValue;
                raiseTextUpdate();
            })
            .AddTo(_disposables);
    }

    public void Dispose() => _disposables.Dispose();
}
