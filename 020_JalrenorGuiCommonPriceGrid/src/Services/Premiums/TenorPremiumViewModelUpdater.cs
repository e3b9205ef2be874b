/*
 * Applies margins from the server to a premium. The server value and the editable flag are always
 * stored; the shown and edit values are replaced only when the premium has no pending change.
 */
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Common.PriceGrid.Services.Premiums;

internal sealed class TenorPremiumViewModelUpdater : ITenorPremiumViewModelUpdater
{
    public void UpdateTenorPremium(TenorPremiumViewModel premium, decimal? bidMargin, decimal? askMargin, bool isCurrentUserPublisher)
    {
        premium.IsCurrentUserPublisher = isCurrentUserPublisher;
        // IsAutoUpdate is set around the writes so that the presentation service ignores the
        // EditValue changes they cause.
        premium.IsAutoUpdate = true;
        Update(premium.BidMargin, bidMargin, premium.MarginChanged, isCurrentUserPublisher);
        Update(premium.AskMargin, askMargin, premium.MarginChanged, isCurrentUserPublisher);
        premium.IsAutoUpdate = false;
    }

    private static void Update(TenorMargin margin, decimal? value, bool isInEdit, bool isEditable)
    {
        margin.Margin.IsEditable = isEditable;
        margin.Margin.ServerValue = value;
        // Example: the user typed 1.5 over a server value of 1.2, and the server now sends 1.3.
        // ServerValue becomes 1.3, while Value stays 1.5.
        if (isInEdit) return;

        margin.Margin.Value = value;
        margin.Margin.EditValue = value;
    }
}
