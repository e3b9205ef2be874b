/*
 * Exposes DynamicDataSource of CurveApprovalItem through ICurveApprovalItemsDataSource and adds no
 * members of its own, so everything it does is inherited.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.DataSource;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

[ExcludeFromCodeCoverage]
internal class CurveApprovalItemsDataSource
	: DynamicDataSource<CurveApprovalItem>,
		ICurveApprovalItemsDataSource;
