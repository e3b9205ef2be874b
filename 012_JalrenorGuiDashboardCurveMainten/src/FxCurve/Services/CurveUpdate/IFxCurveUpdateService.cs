/*
 * Creates or updates an FX curve definition from its view model on a scheduler the caller chooses;
 * each call returns a stream of admin API completion results.
 */
using System;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;

public interface IFxCurveUpdateService
{
    IObservable<AdminApiActionCompleted> CreateFxCurveDefinition(FxCurveViewModel viewModel, CurrencyCode currencyCode, IScheduler scheduler);

    /// <summary>
    /// Unlike create, update identifies the curve by fxCurveId and takes no currency code.
    /// </summary>
    IObservable<AdminApiActionCompleted> UpdateFxCurveDefinition(FxCurveViewModel viewModel, int fxCurveId, IScheduler scheduler);
}
