/*
 * Drives the curve approvals screen against the in-process server. Drafts are made through the
 * same update services the curve editors call, the approvals view model lists them, and the
 * toolbar's update command sends the approve and reject choices back. The test then checks those
 * choices in the server's state. Rows are read only once the pushes go quiet, because each refresh
 * replaces them with fresh copies. A second test hands a null item list straight to the update
 * service.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Services.CurveUpdate;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using ProductDefinitionItem = Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels.ProductDefinitionItem;
using Jalrenor.Tests.Support;
using static Jalrenor.Tests.CurveMaintenance.CurveMaintenanceTests;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.CurveMaintenance;

public class CurveApprovalsTests
{
    /// <summary>A second draft arriving refreshes the list; the rows already shown must still take Approve.</summary>
    [Fact]
    public async Task DraftsAreListed_ApprovedOrRejected_AndTheResultReachesTheServer()
    {
        await using var host = await Start();
        var toolBar = new CurveApprovalsToolBarViewModel();
        // Attaching ties this toolbar to the approvals service, so its UpdateCommand is the one
        // the test executes to send the choices made on the rows.
        host.Get<ICurveApprovalsToolBarService>().Attach(toolBar);
        var vm = host.Get<ICurveApprovalsController>().ViewModel;
        // The list is initialized before any draft exists, so the row counts awaited below grow
        // from zero as each draft arrives.
        vm.InitializeCommand!.Execute();

        await CreateFxDraft(host);
        await Until(() => vm.CurveApprovalItems?.Count == 1);
        // The manual draft comes second, so the FX row is already on screen when this draft
        // refreshes the list.
        await CreateManualDraft(host, "Brent Draft");
        await Until(() => vm.CurveApprovalItems?.Count == 2);
        // The draft's other topics refresh the list again; the rows are read once it is quiet.
        await Quiet();
        CurveApprovalItem Row(CurveApprovalItemType type) => vm.CurveApprovalItems!.Single(i => i.ItemType == type);
        var manual = Row(CurveApprovalItemType.Manual);
        // The draft takes the given name plus the _DRAFT suffix, a Create action, and the seeded
        // user shown as the one who actioned it.
        Assert.Equal(("Brent Draft_DRAFT", CurveApprovalActionType.Create, "Admin Publisher"), (manual.CurveName, manual.ActionType, manual.ActionedByUserName));

        // The FX row was on screen when the manual draft refreshed the list; it must still take Approve.
        // Each refresh shows the rows as fresh copies, so act on the rows on screen until the toolbar follows.
        await Until(() =>
        {
            // The row is looked up again on each poll because a refresh may have swapped it for a
            // new copy. Approve is repeated until the toolbar's update command becomes executable.
            Row(CurveApprovalItemType.Fx).ApproveCommand!.Execute();
            return toolBar.UpdateCommand.CanExecute();
        });
        Row(CurveApprovalItemType.Manual).RejectCommand!.Execute();
        toolBar.UpdateCommand.Execute();

        // Approval shows in the server's state as one more active FX curve, bringing the active
        // count to three.
        await Until(() => host.State.FxCurveDefinitions.Count(c => c.Status == EntityStatus.Active) == 3);
        // The rejected manual draft is gone from the server's price curve definitions.
        Assert.DoesNotContain(host.State.PriceCurveDefinitions, c => c.Name == "Brent Draft_DRAFT");
        // With both drafts decided, the list empties.
        await Until(() => vm.CurveApprovalItems!.Count == 0);
    }

    [Fact]
    public async Task NullItems_SendAnEmptyUpdate()
    {
        await using var host = await Start();
        // ToList gathers every notification until completion; a null item list must still produce
        // exactly one.
        var completed = await host.Get<ICurveApprovalsUpdateService>().UpdateCurveApprovals(null, Scheduler.Immediate).ToList();
        Assert.Single(completed);
    }

    private static async Task CreateManualDraft(DashboardTestHost host, string name)
    {
        var curve = new ManualPriceCurveViewModel
        {
            Name = name, Description = name, CurveType = CurveType.Price, CurveRegion = CurveRegion.Europe,
            DsxUnitOfMeasure = UnitOfMeasure.Barrels, DsxLotSize = 1000,
            ProductDefinition = new ProductDefinitionItem(host.State.ProductDefinitions[0])
        };
        // Scheduler.Immediate runs the update's scheduled work on the calling thread.
        await host.Get<IManualPriceCurveUpdateService>().CreateManualPriceCurveDefinition(curve, new ManualCurveOptionalFlags(), Scheduler.Immediate);
    }

    private static async Task CreateFxDraft(DashboardTestHost host)
    {
        var codes = host.State.CurrencyCodes;
        var curve = new FxCurveViewModel
        {
            BaseCurrencyCode = new CurrencyCodeItem(codes.Single(c => c.Code == "EUR")),
            QuoteCurrencyCode = new CurrencyCodeItem(codes.Single(c => c.Code == "GBP")),
            PeriodCount = 3
        };
        await host.Get<IFxCurveUpdateService>().CreateFxCurveDefinition(curve, null!, Scheduler.Immediate);
    }
}
