/*
 * Tests the manual curve editor's services. New-curve validation, saving a draft and cancelling it
 * are covered, along with the editor's curve list and how a new curve's draft is matched by name.
 * Deleting an active curve and detecting a changed holiday calendar are also tested. Each test
 * works on the shared host state, and saves use the immediate scheduler, so the server state can
 * be checked right after the await.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Changes;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services.Validation;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using static Jalrenor.Tests.CurveMaintenance.CurveMaintenanceTests;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.CurveMaintenance;

public class ManualCurveEditorTests
{
    [Fact]
    public async Task NewCurve_IsValidated_SavedAsManualDraft_AndTheDraftCancelled()
    {
        await using var host = await Start();
        var snapshot = host.Get<IManualPriceCurveDefinitionsSnapshot>();
        // The duplicate-name rule reads this snapshot, so the test waits until it holds curves.
        await Until(() => snapshot.PriceCurveDefinitions?.Any() == true);
        var vm = host.Get<IManualCurveEditorController>().ViewModel;
        // Validation only runs while this subscription lives.
        using var validation = host.Get<IManualPriceCurveValidationService>().ObserveValidation(vm).Subscribe();
        var curve = vm.ManualPriceCurve;

        curve.Name = "brent manual";
        // Name comparison ignores case: lower case "brent manual" still clashes with the seeded
        // "Brent Manual". The message is asserted exactly as the service produces it.
        Assert.Contains("Duplicte Curve Name", curve.Errors["Name"]);
        curve.Name = "";
        // A blank name replaces the duplicate error with its own single error.
        Assert.Equal(["Name cannot be blank"], curve.Errors["Name"]);

        curve.Name = "Brent Test";
        curve.Description = "Brent test curve";
        curve.CurveType = CurveType.Price;
        curve.CurveRegion = CurveRegion.Europe;
        curve.DsxUnitOfMeasure = UnitOfMeasure.Barrels;
        curve.DsxLotSize = 1000;
        curve.ProductDefinition = new ProductDefinitionItem(host.State.ProductDefinitions[0]);
        // With the optional flag switched on, the override lot size is saved; the draft then
        // carries 50.
        vm.ManualCurveOptionalFlags.ApplyOverrideLotSize = true;
        curve.OverrideLotSize = 50;
        Assert.False(curve.HasErrors);

        await host.Get<IManualPriceCurveUpdateService>().CreateManualPriceCurveDefinition(curve, vm.ManualCurveOptionalFlags, Scheduler.Immediate);
        var draft = host.State.PriceCurveDefinitions.Single(c => c.Name == "Brent Test_DRAFT");
        // The draft is pending and records user id 1 as the user who actioned it.
        Assert.Equal((EntityStatus.PendingNew, 1), (draft.Status, draft.ActionedByUserId));
        Assert.Equal(50, draft.OverrideLotSize);
        // The test waits until the client's snapshot includes the draft, then checks that the
        // override lot size came back as 50.
        await Until(() => host.Get<ICurveControlService>().GetPriceCurveDefinitionsSnapshot()?.Any(c => c.Id == draft.Id) == true);
        Assert.Equal(50, host.Get<ICurveControlService>().GetPriceCurveDefinitionsSnapshot().Single(c => c.Id == draft.Id).OverrideLotSize);

        // Cancelling a new draft removes it from the server, not just its status.
        await host.Get<ICurveDeletionService>().CancelCurve(draft.Id, AdminCurveType.Price, Scheduler.Immediate);
        Assert.DoesNotContain(host.State.PriceCurveDefinitions, c => c.Name == "Brent Test_DRAFT");
    }

    /// <summary>The editor's curve list and its draft matching, as the editor controller joins them.</summary>
    [Fact]
    public async Task ActiveCurvesAreNoDrafts_AndANewCurvesDraftIsMatchedByName_AndActiveOnceApproved()
    {
        await using var host = await Start();
        var userId = host.Get<ICurveControlService>().CurrentUserSnapshot.Id;
        var factory = host.Get<IPriceCurveDefinitionItemCollectionFactory>();
        // Each emission of manual curve definitions becomes an item collection built for the
        // current user id.
        var items = host.Get<IManualPriceCurveDefinitionProvider>().PriceCurveDefinitions(TaskPoolScheduler.Default)
            .Select(curves => factory.CreateCollection(curves.ToList(), userId));

        var brent = (await First(items)).Single(i => i.Name == "Brent Manual");
        // The seeded active curve has none of the draft or pending flags set.
        Assert.Equal((false, false, false), (brent.IsDraftCurrentUser, brent.IsDraftOtherUser, brent.IsActivePendingApproval));

        // The matching stream is subscribed before the curve is created so the draft's emission is
        // not missed; it is awaited afterwards.
        var matched = First(host.Get<IDraftCurveItemMatchingService>().NewCurveMatchingDraftItem(items, "Brent Test"));
        var curve = new ManualPriceCurveViewModel
        {
            Name = "Brent Test", Description = "Brent test curve", CurveType = CurveType.Price, CurveRegion = CurveRegion.Europe,
            DsxUnitOfMeasure = UnitOfMeasure.Barrels, DsxLotSize = 1000, ProductDefinition = new ProductDefinitionItem(host.State.ProductDefinitions[0])
        };
        await host.Get<IManualPriceCurveUpdateService>().CreateManualPriceCurveDefinition(curve, new ManualCurveOptionalFlags(), Scheduler.Immediate);
        var draft = await matched;
        Assert.Equal(("Brent Test_DRAFT", EntityStatus.PendingNew), (draft.Name, draft.CurveDefinition.Status));

        // Approving the draft through the workflow action promotes it.
        await host.Get<ICurveWorkflowActionService>().Update(new CurveWorkflowAction(WorkflowOperationType.Approve, AdminCurveType.Manual, draft.Id), Scheduler.Immediate);
        // The test waits for a list in which the draft's id is no longer a draft. The name then
        // loses "_DRAFT" and the status is Active.
        var approved = (await First(items, list => list.Any(i => i.Id == draft.Id && !i.IsDraft))).Single(i => i.Id == draft.Id);
        Assert.Equal(("Brent Test", EntityStatus.Active), (approved.Name, approved.CurveDefinition.Status));
    }

    [Fact]
    public async Task Delete_MarksTheCurveAsADeleteDraft()
    {
        await using var host = await Start();

        // Deleting keeps the curve on the server.
        await host.Get<ICurveDeletionService>().DeleteCurve(3, AdminCurveType.Price, Scheduler.Immediate);

        // Only the curve's status changes, to DeleteDraft.
        Assert.Equal(EntityStatus.DeleteDraft, host.State.PriceCurveDefinitions.Single(c => c.Id == 3).Status);
    }

    /// <summary>A curve loaded into the editor matches itself; picking only another holiday calendar is an edit.</summary>
    [Fact]
    public async Task HolidayCalendar_LoadedIsNoDraftChange_AndSelectingAnotherIsAnEdit()
    {
        await using var host = await Start();
        var control = host.Get<ICurveControlService>();
        // Calendars are subscribed so the US calendar can be picked from their snapshot.
        control.SubscribeCalendars();
        await Until(() => control.GetCalendarsSnapshot()?.Any() == true && control.GetPriceCurveDefinitionsSnapshot()?.Any() == true);
        var vm = host.Get<IManualCurveEditorController>().ViewModel;
        var active = control.GetPriceCurveDefinitionsSnapshot().Single(c => c.Name == "Brent Manual");
        // Product and currency lists are filled before the transform, which selects items from
        // them.
        vm.ProductDefinitions = host.State.ProductDefinitions.Select(p => new ProductDefinitionItem(p)).ToList();
        vm.CurrencyCodes = host.State.CurrencyCodes.Select(c => new CurrencyCodeItem(c)).ToList();
        host.Get<IManualPriceCurveTransformer>().TransformPriceCurve(vm, active, host.State.CurveGroups);
        var calendarKey = nameof(ManualPriceCurveViewModel.AutoActivationHolidayCalendar);

        // Straight after loading, the calendar key is not among the draft changes, so the loaded
        // curve matches itself.
        Assert.DoesNotContain(calendarKey, host.Get<IDraftCurveChangesService>().GetDraftCurveChanges(vm.ManualPriceCurve, active).Keys);
        // The edit-changes stream writes into vm.EditChanges while subscribed.
        using var edits = host.Get<IManualPriceCurveEditChangesService>().ObserveChanged(vm.ManualPriceCurve, active, vm.EditChanges!).Subscribe();
        vm.SelectedActivationCalendar = control.GetCalendarsSnapshot().Single(c => c.Code == "US");

        // Picking only another calendar leaves exactly one changed key.
        Assert.Equal([calendarKey], vm.EditChanges);
    }
}
