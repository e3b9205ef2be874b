/*
 * Contract for a controller that exposes one approval item's view model and releases its resources
 * on dispose.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using System;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;

public interface ICurveApprovalItemController : IDisposable
{
    CurveApprovalItem ViewModel { get; }
}
