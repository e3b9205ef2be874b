/*
 * Declares the calculator the price-curve controller calls to recompute a row after a publishable,
 * tradeable or visible edit, given the stored original value. It also handles an assume by a user,
 * with separate price and FX variants.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.CurveSettings.ViewModels;

namespace Jalrenor.Gui.CurveSettings.Services.Calculators;

public interface ICurvePublisherViewModelCalculator
{
    void CalculateOnIsPublishableChanged(CurvePublisherViewModel viewModel, bool originalIsPublishable);
    void CalculateOnIsTradeableChanged(CurvePublisherViewModel viewModel, bool originalIsTradeable);
    void CalculateOnIsVisibleChanged(CurvePublisherViewModel viewModel, bool originalIsVisible);
    void CalculateOnAssumePriceCurve(CurvePublisherViewModel viewModel, User user);
    void CalculateOnAssumeFxCurve(CurvePublisherViewModel viewModel, User user);
}
