/*
 * Disposable controller that exposes a read-only currency editor view model.
 */
using System;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Controllers;

public interface ICurrencyEditorController : IDisposable
{
    CurrencyEditorViewModel ViewModel { get; }
}
