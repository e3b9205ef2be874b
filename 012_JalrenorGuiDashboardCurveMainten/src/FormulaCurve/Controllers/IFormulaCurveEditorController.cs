/*
 * Disposable controller that exposes a read-only formula curve editor view model.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Controllers;

public interface IFormulaCurveEditorController : IDisposable
{
    FormulaCurveEditorViewModel ViewModel { get; }
}
