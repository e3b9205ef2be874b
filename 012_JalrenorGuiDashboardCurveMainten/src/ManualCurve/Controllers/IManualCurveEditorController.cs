/*
 * Disposable controller that exposes a read-only manual curve editor view model.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Controllers;

public interface IManualCurveEditorController : IDisposable
{
    ManualCurveEditorViewModel ViewModel { get; }
}
