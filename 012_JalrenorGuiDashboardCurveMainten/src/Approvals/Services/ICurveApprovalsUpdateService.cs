/*
 * Contract for a service that sends approval items, which may be null, with a scheduler. It
 * reports the results as a stream of AdminApiActionCompleted values.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

public interface ICurveApprovalsUpdateService
{
    IObservable<AdminApiActionCompleted> UpdateCurveApprovals(IList<CurveApprovalItem>? items, IScheduler scheduler);
}
