/*
 * Streams booleans for an FX curve view model, given nullable base and quote currency ids and a
 * period count.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services;

public interface IFxCurveChangedService
{
    IObservable<bool> ObserveChanged(FxCurveViewModel viewModel, int? baseCurrencyId, int? quoteCurrencyId, int periodCount);
}
