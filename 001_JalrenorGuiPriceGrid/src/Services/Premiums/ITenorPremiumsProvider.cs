/*
 * Derives an observable of publisher tenor premiums from an observable price curve and a linked
 * curve id.
 */
using System;
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.PriceGrid.Services.Premiums;

public interface ITenorPremiumsProvider
{
    IObservable<PublisherTenorPremium> ObserveTenorPremiums(
        IObservable<PriceCurve> priceCurve,
        int linkedCurveId);
}
