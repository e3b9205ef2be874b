/*
 * Contract for a source that provides a stream of approval item lists built from the data source
 * passed in.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using System;
using System.Collections.Generic;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

public interface ICurveApprovalItemsProvider
{
    IObservable<List<CurveApprovalItem>> CurveApprovalItems(ICurveApprovalItemsDataSource dataSource);
}
