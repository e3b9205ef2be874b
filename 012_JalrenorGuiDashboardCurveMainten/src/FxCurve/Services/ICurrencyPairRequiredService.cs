/*
 * Streams booleans for an FX curve view model from the currency-pair-required check.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services;

public interface ICurrencyPairRequiredService
{
    IObservable<bool> ObserveCurrencyPairRequired(FxCurveViewModel viewModel);
}
