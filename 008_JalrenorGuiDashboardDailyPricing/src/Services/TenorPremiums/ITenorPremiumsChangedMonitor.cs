/*
 * Turns sets of tenor premium view models into observables that emit a view model when it changes
 * through a spin, a bid text edit or an ask text edit.
 */
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.TenorPremiums;

public interface ITenorPremiumsChangedMonitor
{
    IObservable<TenorPremiumViewModel> MonitorSpinUpdate(IEnumerable<TenorPremiumViewModel> tenorPremiums);

    IObservable<TenorPremiumViewModel> MonitorBidTextUpdate(IEnumerable<TenorPremiumViewModel> tenorMargins);

    IObservable<TenorPremiumViewModel> MonitorAskTextUpdate(IEnumerable<TenorPremiumViewModel> tenorMargins);
}
