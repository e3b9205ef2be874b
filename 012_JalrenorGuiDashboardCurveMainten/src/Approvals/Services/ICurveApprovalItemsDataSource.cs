/*
 * Separate IDynamicDataSource type holding CurveApprovalItem entries, so this approval item source
 * is injected on its own.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

public interface ICurveApprovalItemsDataSource : IDynamicDataSource<CurveApprovalItem>
{
}
