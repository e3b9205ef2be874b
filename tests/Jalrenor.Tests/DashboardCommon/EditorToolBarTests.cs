/*
 * Attaches fresh toolbar view models to the calendar-admin and manual-curve-editor toolbar
 * services. The tests check that the services' Set calls drive the commands' CanExecute and the
 * visibility flag, and that executing each command emits on the matching service stream. The admin
 * toolbar also switches the shared navigation flag off while an update is possible and back on
 * when it is not.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Jalrenor.Tests.Support;

namespace Jalrenor.Tests.DashboardCommon;

/// <summary>The editor toolbars' command streams and the navigation lock.</summary>
public class EditorToolBarTests
{
    [Fact]
    public async Task AdminUpdateToolBar_FiresUpdateAndUndo_AndLocksNavigationWhileUpdatable()
    {
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        var service = host.Get<ICalendarAdminToolBarService>();
        var toolBar = new AdminUpdateToolBarViewModel();
        service.Attach(toolBar);
        int updates = 0, undos = 0;
        service.Update.Subscribe(_ => updates++);
        service.Undo.Subscribe(_ => undos++);
        // Read with FirstAsync after each change, so each assertion sees the flag as it stands at
        // that moment.
        var navigation = host.Get<INavigationMenuEnabledService>().NavigationEnabled;

        service.SetCanUpdate(true);
        service.SetCanUndo(true);
        Assert.Equal((true, true), (toolBar.UpdateCommand.CanExecute(), toolBar.UndoCommand.CanExecute()));
        Assert.False(await navigation.FirstAsync());
        toolBar.UpdateCommand.Execute();
        toolBar.UndoCommand.Execute();

        Assert.Equal((1, 1), (updates, undos));
        service.SetCanUpdate(false);
        Assert.False(toolBar.UpdateCommand.CanExecute());
        Assert.True(await navigation.FirstAsync());
    }

    [Fact]
    public async Task CurveEditorToolBar_FiresUpdateUndoAndCancelDraft()
    {
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        var service = host.Get<IManualCurveEditorToolBarService>();
        var toolBar = new CurveEditorToolBarViewModel();
        service.Attach(toolBar);
        var fired = new List<string>();
        service.Update.Subscribe(_ => fired.Add("update"));
        service.UndoChanges.Subscribe(_ => fired.Add("undo"));
        service.CancelDraft.Subscribe(_ => fired.Add("cancel"));

        service.SetCanUpdate(true);
        service.SetCanCancelDraft(true);
        service.SetShowCancelButton(true);
        // Undo was never enabled, so its CanExecute stays false while the other three are switched
        // on.
        Assert.Equal((true, false, true, true), (toolBar.UpdateCommand.CanExecute(), toolBar.UndoCommand.CanExecute(),
            toolBar.CancelDraftCommand.CanExecute(), toolBar.ShowCancelButton));
        toolBar.UpdateCommand.Execute();
        toolBar.UndoCommand.Execute();
        toolBar.CancelDraftCommand.Execute();

        // The list keeps the firing order, which shows that each command reached its own stream.
        Assert.Equal(["update", "undo", "cancel"], fired);
    }
}
