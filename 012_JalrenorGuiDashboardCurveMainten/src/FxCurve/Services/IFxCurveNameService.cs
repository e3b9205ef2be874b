/*
 * Observes the currencies of an FX curve view model as a stream of strings.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services;

public interface IFxCurveNameService
{
    IObservable<string> ObserveCurrencies(FxCurveViewModel viewModel);
}
