/*
 * Contract for a disposable controller that exposes the curve approvals screen's view model.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using System;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;

public interface ICurveApprovalsController : IDisposable
{
    CurveApprovalsViewModel ViewModel { get; }
}
