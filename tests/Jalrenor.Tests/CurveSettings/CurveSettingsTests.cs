/*
 * Tests the curve settings grid with CurveSettingsModule registered. Start attaches the
 * publication toolbar and runs InitializeCommand as the view would. It then waits for the first
 * grid refresh, which is counted by CanSeeIsVisible changes. Tests change settings through the
 * admin API client, so the client path carries each change. After a change, a test waits for the
 * refresh count to pass its earlier value before asserting on rows.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.CurveSettings;
using Jalrenor.Gui.CurveSettings.Controllers;
using Jalrenor.Gui.CurveSettings.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.CurveSettings;

public class CurveSettingsTests
{
    // Grid refreshes run on a timer thread after a throttle; the last thing each one does is set CanSeeIsVisible.
    private int _refreshes;

    /// <summary>
    /// beforeLoad runs after the host starts but before the grid is built, so the first load
    /// already sees its server changes.
    /// </summary>
    private async Task<(DashboardTestHost Host, CurveSettingsViewModel ViewModel, EditDialogToolBarViewModel ToolBar)> Start(
        string userName = DashboardTestHost.AdminUser, Func<DashboardTestHost, Task>? beforeLoad = null)
    {
        var host = await DashboardTestHost.StartAsync(s => s.RegisterModule<CurveSettingsModule>(), userName);
        if (beforeLoad != null)
        {
            await beforeLoad(host);
        }

        var toolBar = new EditDialogToolBarViewModel();
        host.Get<IPublicationControlsToolBarService>().Attach(toolBar);
        var viewModel = host.Get<ICurveSettingsViewModelController>().ViewModel;
        viewModel.PropertyChanged += (_, e) => _refreshes += e.PropertyName == nameof(viewModel.CanSeeIsVisible) ? 1 : 0;
        // The view fires this on Loaded.
        viewModel.InitializeCommand.Execute();
        // Rows are only ready after a refresh and once publishers have arrived.
        await Until(() => _refreshes > 0 && viewModel.Publishers.Count > 0);
        return (host, viewModel, toolBar);
    }

    /// <summary>
    /// There is exactly one row per curve name; Single throws otherwise.
    /// </summary>
    private static CurvePublisherViewModel Row(CurveSettingsViewModel vm, string name) => vm.CurvePublishers.Single(r => r.PriceCurveName == name);

    /// <summary>
    /// The current server setting for the curve is passed to the caller's function. The result is
    /// sent as a one-item list through the admin API client.
    /// </summary>
    private static Task UpdateSetting(DashboardTestHost host, int curveId, Func<PriceCurveSetting, PriceCurveSetting> change) =>
        host.Get<IAdminApiServiceClient>().Update(new List<PriceCurveSetting> { change(host.State.PriceCurveSettings.Single(s => s.PriceCurveDefinitionId == curveId)) });

    [Fact]
    public async Task CurveOfAnotherPublisher_IsAssumedEditedAndSaved()
    {
        var (host, vm, toolBar) = await Start();
        await using var _ = host;
        // The grid lists the rows in this order.
        Assert.Equal(["Brent Monthly", "Gasoil Monthly", "Brent Manual", "Dated Brent Daily", "Dated Brent Daily Margin", "EURUSD", "GBPUSD"],
            vm.CurvePublishers.Select(r => r.PriceCurveName));

        // The server hands Gasoil to the trader; the grid follows.
        await UpdateSetting(host, 2, s => new PriceCurveSetting(2, 2, s.IsPublishable, s.IsTradeable, s.IsVisible, false, false, null) { Id = s.Id });
        var gasoil = Row(vm, "Gasoil Monthly");
        var refreshes = _refreshes;
        await Until(() => _refreshes > refreshes && gasoil.PublisherName == "Read Only Trader");
        // A curve owned by another publisher can be assumed by the admin.
        Assert.True(gasoil.CanAssume);

        // Assuming and the tradeable change stay local until Update. While changes are pending,
        // the filter cannot be edited.
        gasoil.AssumeCommand.Execute();
        Row(vm, "Brent Monthly").IsTradeable = false;
        Assert.Equal(("Admin Publisher", true), (gasoil.PublisherName, gasoil.PublisherChanged));
        Assert.True(vm.HasChanges);
        Assert.False(vm.CanEditFilter);

        refreshes = _refreshes;
        // Saving writes both changes: curve 2 gets publisher 1, and curve 1 becomes non-tradeable.
        toolBar.UpdateCommand.Execute();

        await Until(() => _refreshes > refreshes && !vm.HasChanges && !gasoil.PublisherChanged);
        Assert.Equal(1, host.State.PriceCurveSettings.Single(s => s.PriceCurveDefinitionId == 2).PublisherId);
        Assert.False(host.State.PriceCurveSettings.Single(s => s.PriceCurveDefinitionId == 1).IsTradeable);
        Assert.True(vm.CanEditFilter);
    }

    [Fact]
    public async Task PublishNoneOnFilteredRows_ThenUndo_RestoresTheServerValues()
    {
        var (host, vm, toolBar) = await Start();
        await using var _ = host;

        // Only the Crude group remains selected, so Gasoil falls outside the filter.
        vm.CurveGroups.Single(g => g.DisplayText == "Products").IsSelected = false;
        vm.CurveGroups.Single(g => g.DisplayText == "FX").IsSelected = false;
        Assert.Equal("Crude", vm.CurveGroupFilterText);
        Assert.False(Row(vm, "Gasoil Monthly").IsInFilter);

        // PublishNone only changes rows inside the filter: Brent turns off and Gasoil keeps
        // publishing.
        vm.PublishNoneCommand.Execute();
        Assert.False(Row(vm, "Brent Monthly").IsPublishable);
        Assert.True(Row(vm, "Gasoil Monthly").IsPublishable);
        Assert.True(toolBar.UndoCommand.CanExecute());

        // Undo restores the server's values and clears the pending changes.
        toolBar.UndoCommand.Execute();
        Assert.True(Row(vm, "Brent Monthly").IsPublishable);
        Assert.False(vm.HasChanges);
    }

    [Fact]
    public async Task PremiumsOfACurveWithoutARow_DoNotStopTheLaterCurvesFlags()
    {
        // The trader does not see hidden curves, so the seeded premium of Brent Monthly has no row.
        var (host, vm, _) = await Start("trader", async h =>
        {
            // Curve 1 is hidden, and a premium is added. The setup waits until the client snapshot
            // shows curve 1 hidden, so the grid loads without its row.
            await UpdateSetting(h, 1, s => new PriceCurveSetting(1, s.PublisherId, s.IsPublishable, s.IsTradeable, false, false, false, null) { Id = s.Id });
            await h.Get<IAdminApiServiceClient>().Add(new List<PublisherTenorPremium> { new(0, 2, 1, []) });
            await Until(() => h.Get<ICurveControlService>().GetPriceCurveSettingsSnapshot().Any(s => s.PriceCurveDefinitionId == 1 && !s.IsVisible));
        });
        await using var _ = host;

        Assert.DoesNotContain(vm.CurvePublishers, r => r.PriceCurveName == "Brent Monthly");
        // Gasoil still gets InheritMargins set, although the earlier premium has no matching row.
        await Until(() => _refreshes > 0 && Row(vm, "Gasoil Monthly").InheritMargins);
    }

    [Fact]
    public async Task CurveHiddenFromATraderWhoCannotSeeTheToggle_StaysOutUnderTheInternalSource()
    {
        var (host, vm, _) = await Start("trader");
        await using var _ = host;
        var gasoil = Row(vm, "Gasoil Monthly");
        Assert.True(gasoil.IsInFilter);

        var refreshes = _refreshes;
        // Hiding Gasoil refreshes the grid, and the trader's filter then drops it.
        await UpdateSetting(host, 2, s => new PriceCurveSetting(2, s.PublisherId, s.IsPublishable, s.IsTradeable, false, false, false, null) { Id = s.Id });
        await Until(() => _refreshes > refreshes && !gasoil.IsVisible);
        Assert.False(gasoil.IsInFilter);

        // Switching to the Internal source does not bring the hidden curve back.
        vm.SelectedCurveSourceItem = vm.CurveSourceItems.Single(i => i.CurveSource == CurveSource.Internal);
        Assert.False(gasoil.IsInFilter);
    }
}
