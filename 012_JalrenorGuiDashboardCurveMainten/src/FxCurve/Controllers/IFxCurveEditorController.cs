/*
 * Disposable controller that exposes a read-only FX curve editor view model.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Controllers;

public interface IFxCurveEditorController : IDisposable
{
    FxCurveEditorViewModel ViewModel { get; }
}
