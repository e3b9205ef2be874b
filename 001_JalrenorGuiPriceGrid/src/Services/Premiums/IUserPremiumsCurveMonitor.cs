/*
 * Watches a read-only list of tenor premium view models through five observables. Changes and
 * errors come as bool streams, while spin, bid text and ask text updates come as streams of
 * TenorPremiumViewModel.
 */
using System;
using System.Collections.Generic;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

public interface IUserPremiumsCurveMonitor
{
    IObservable<bool> MonitorChanges(IReadOnlyList<TenorPremiumViewModel> tenorPremiums);

    IObservable<TenorPremiumViewModel> MonitorSpinUpdate(IReadOnlyList<TenorPremiumViewModel> tenorPremiums);

    IObservable<TenorPremiumViewModel> MonitorBidTextUpdate(IReadOnlyList<TenorPremiumViewModel> tenorMargins);

    IObservable<TenorPremiumViewModel> MonitorAskTextUpdate(IReadOnlyList<TenorPremiumViewModel> tenorMargins);

    IObservable<bool> MonitorHasErrors(IReadOnlyList<TenorPremiumViewModel> tenorPremiums);
}
